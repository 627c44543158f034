/*
 * Serializable options type that declares no members.
 */
using System;

namespace Castle.DynamicProxy
{
  [Serializable]
  public class ProxyGenerationOptions
  {
  }
}
