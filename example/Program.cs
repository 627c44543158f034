/*
 * Demo that reads Current through a proxy whose interceptor prints each method name, round-trips
 * the proxy through BinaryFormatter, reads Current again on the copy, and prints whether the copy
 * is its own target.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Castle.Core.Interceptor;
using Castle.DynamicProxy;

/// <summary>
/// Marked serializable because it is written out inside the proxy's interceptor array.
/// </summary>
[Serializable]
public class WriteNameInterceptor : IInterceptor
{
  public void Intercept(AbstractInvocation invocation)
  {
    Console.WriteLine(invocation.Method.Name);
    invocation.Proceed();
  }

  public static void Main()
  {
    var proxy = new MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a(new IInterceptor[] { new WriteNameInterceptor() });
    Console.WriteLine(proxy.Current.ToString("O"));

    var formatter = new BinaryFormatter();
    var stream = new MemoryStream();
    formatter.Serialize(stream, proxy);
    stream.Position = 0;
    var copy = (MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a) formatter.Deserialize(stream);
    Console.WriteLine(copy.Current.ToString("O"));
    Console.WriteLine(copy.DynProxyGetTarget() == copy);
  }
}
