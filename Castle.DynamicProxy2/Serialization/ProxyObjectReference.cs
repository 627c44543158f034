/*
 * Rebuilds a proxy during deserialization: the constructor finds the proxy type for the stored
 * base type, creates it without running constructors, restores its interceptors and base-class
 * fields, and GetRealObject returns that object to the formatter in place of this reference.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Castle.Core.Interceptor;

namespace Castle.DynamicProxy.Serialization
{
  [Serializable]
  public class ProxyObjectReference : ISerializable, IObjectReference
  {
    private readonly object proxy;

    protected ProxyObjectReference(SerializationInfo info, StreamingContext context)
    {
      Type baseType = Type.GetType(info.GetString("__baseType"), true, false);
      // Picks the first loaded type deriving directly from the base type and implementing
      // IProxyTargetAccessor; if none exists, First throws InvalidOperationException.
      Type proxyType = AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly => assembly.GetTypes())
        .First(type => type.BaseType == baseType && typeof(IProxyTargetAccessor).IsAssignableFrom(type));
      proxy = FormatterServices.GetUninitializedObject(proxyType);
      proxyType.GetField("__interceptors").SetValue(proxy, info.GetValue("__interceptors", typeof(IInterceptor[])));
      object[] data = (object[]) info.GetValue("__data", typeof(object[]));
      // The __data values must match, by position, the member order that GetSerializableMembers
      // gives for the base type; since no constructor ran, the DateTime.Now initializer does not
      // overwrite current.
      FormatterServices.PopulateObjectMembers(proxy, FormatterServices.GetSerializableMembers(baseType), data);
    }

    public object GetRealObject(StreamingContext context)
    {
      return proxy;
    }

    public void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      ((ISerializable) proxy).GetObjectData(info, context);
    }
  }
}
