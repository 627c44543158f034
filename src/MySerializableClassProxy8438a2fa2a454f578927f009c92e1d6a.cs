/*
 * Subclasses MySerializableClass so that reading Current passes through an interceptor chain, and
 * serializes the proxy as a reference object that can rebuild it. The static constructor caches
 * the base type and the getter's MethodInfo. Each read of Current wraps these in a fresh
 * invocation and calls Proceed; the end of the chain calls back into the base getter.
 * GetObjectData replaces the serialized type with ProxyObjectReference and stores the
 * interceptors, the options, the base type name and the base class's field values.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Castle.Core.Interceptor;
using Castle.DynamicProxy;
using Castle.DynamicProxy.Test.Classes;

[Serializable]
[XmlInclude(typeof(MySerializableClass), Type = typeof(MySerializableClass))]
public class MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a : MySerializableClass, IProxyTargetAccessor, ISerializable
{
  /// <summary>
  /// Static, so it is shared by every instance; GetObjectData writes it into each serialized proxy.
  /// </summary>
  public static ProxyGenerationOptions proxyGenerationOptions;
  [XmlIgnore]
  public IInterceptor[] __interceptors;
  public static Type typeTokenCache;
  public static MethodInfo tokenCache1;
  /// <summary>
  /// A class proxy has no separate target object, so the proxy returns itself.
  /// </summary>
  public virtual object DynProxyGetTarget()
  {
    return this;
  }

  public virtual IInterceptor[] GetInterceptors()
  {
    return __interceptors;
  }

  static MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a(  )
  {
    typeTokenCache = typeof(MySerializableClass);
    // An empty parameter-type array selects the parameterless getter; each invocation reports it
    // as the proxied method.
    tokenCache1 = typeof(MySerializableClass).GetMethod("get_Current", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, new Type[] {  }, null);
  }
  public MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a(IInterceptor[] interceptors)
  {
    __interceptors = interceptors;

  }

  /// <summary>
  /// Calls base.Current directly, so the invocation reaches the real getter without re-entering the
  /// override and looping through the interceptors.
  /// </summary>
  protected System.DateTime get_Current_callback_1()
  {
    return base.Current;
  }

  public override System.DateTime Current
  {
    get
    {
      MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a inv = this;
      IInterceptor[] interceptors = __interceptors;
      Type targetType = typeTokenCache;
      MethodInfo proxyMethod = tokenCache1;
      // The getter takes no arguments, hence the empty array; the proxy is passed both as target
      // and as proxy object.
      Invocationget_Current_1 impl = new Invocationget_Current_1(inv, interceptors, targetType, proxyMethod, new object[0], this);
      impl.Proceed();
      {
        // Unboxing throws if ReturnValue was left null or holds something other than a DateTime.
        return (System.DateTime) (impl.ReturnValue);
      }
    }
  }
  public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
  {
    Type handler = System.Type.GetType("Castle.DynamicProxy.Serialization.ProxyObjectReference, Castle.DynamicProxy2, Version=2.0.3.0, Culture=neutral, PublicKeyToken=407dd0808d44fbdc", true, false);
    // Deserialization then produces a ProxyObjectReference instead of this type.
    info.SetType(handler);
    info.AddValue("__interceptors", __interceptors);
    string[] interfaces = new string[0];
    info.AddValue("__interfaces", interfaces);
    string baseType = "Castle.DynamicProxy.Test.Classes.MySerializableClass, Castle.DynamicProxy2.Tests, Version=1.0.0.0, Culture=neutral, PublicKeyToken=407dd0808d44fbdc";
    info.AddValue("__baseType", baseType);
    info.AddValue("__proxyGenerationOptions", proxyGenerationOptions);
    info.AddValue("__delegateToBase", false);
    // Only the base class's serializable members are captured, so the proxy's own interceptor
    // field is kept apart in "__interceptors".
    MemberInfo[] serializableMembers = FormatterServices.GetSerializableMembers(typeof(MySerializableClass));
    object[] data = FormatterServices.GetObjectData(this, serializableMembers);
    info.AddValue("__data", data);
  }
  [Serializable]
  public sealed class Invocationget_Current_1 : AbstractInvocation
  {
    public MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a target;
    public Invocationget_Current_1(MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a target, IInterceptor[] interceptors, Type targetType, MethodInfo proxiedMethod, object[] arguments, object proxyObject) : 
  base(target, proxyObject, interceptors, targetType, proxiedMethod, arguments)
    {
      this.target = target;
    }
    /// <summary>
    /// Called when Proceed runs past the last interceptor; stores the base getter's result as the
    /// return value.
    /// </summary>
    public sealed override void InvokeMethodOnTarget()
    {
      System.DateTime retVal = target.get_Current_callback_1();
      base.ReturnValue = retVal;
    }
  }
}
