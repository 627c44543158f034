/*
 * Serializable base class whose virtual Current getter returns the time stored when the instance
 * was built.
 */
using System;

namespace Castle.DynamicProxy.Test.Classes
{
  [Serializable]
  public class MySerializableClass
  {
    protected DateTime current = DateTime.Now;

    public virtual DateTime Current
    {
      get
      {
        return current;
      }
    }
  }
}
