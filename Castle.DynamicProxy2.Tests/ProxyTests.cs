/*
 * Tests for the generated proxy of MySerializableClass: reading Current passes through the
 * interceptor array in order, the proxy reports itself as its target, an interceptor that neither
 * proceeds nor sets ReturnValue makes the getter throw, and BinaryFormatter round-trips the proxy
 * together with its interceptors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Castle.Core.Interceptor;
using Castle.DynamicProxy;
using Xunit;

public class ProxyTests
{
  private class ActionInterceptor : IInterceptor
  {
    private readonly Action<AbstractInvocation> action;

    public ActionInterceptor(Action<AbstractInvocation> action)
    {
      this.action = action;
    }

    public void Intercept(AbstractInvocation invocation)
    {
      action(invocation);
    }
  }

  [Serializable]
  private class CountingInterceptor : IInterceptor
  {
    /// <summary>
    /// Counts Intercept calls; it is public and serializable so its value can be checked on the
    /// copy after a BinaryFormatter round trip.
    /// </summary>
    public int Calls;

    public void Intercept(AbstractInvocation invocation)
    {
      Calls++;
      invocation.Proceed();
    }
  }

  [Fact]
  public void CurrentRunsThroughEachInterceptorInOrder()
  {
    var calls = new List<string>();
    var underneath = default(DateTime);
    var replaced = new DateTime(2000, 1, 1);
    var made = DateTime.Now;
    var proxy = new MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a(new IInterceptor[]
    {
      new ActionInterceptor(invocation => { calls.Add("first"); invocation.Proceed(); }),
      new ActionInterceptor(invocation =>
      {
        calls.Add(invocation.Method.Name);
        invocation.Proceed();
        // This runs after the rest of the chain returns, so ReturnValue holds the base getter's
        // value, which is then overwritten with the value the caller receives.
        underneath = (DateTime) invocation.ReturnValue;
        invocation.ReturnValue = replaced;
      }),
    });

    Assert.Equal(replaced, proxy.Current);
    Assert.Equal(new[] { "first", "get_Current" }, calls);
    // The test expects the base field to be set while the proxy is constructed, so the value read
    // underneath falls between made and now.
    Assert.InRange(underneath, made, DateTime.Now);
  }

  [Fact]
  public void ProxyIsItsOwnTarget()
  {
    var interceptors = new IInterceptor[] { new CountingInterceptor() };
    var proxy = new MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a(interceptors);

    Assert.Same(proxy, proxy.DynProxyGetTarget());
    Assert.Same(interceptors, proxy.GetInterceptors());
  }

  [Fact]
  public void InterceptorThatNeitherProceedsNorSetsReturnValueMakesCurrentThrow()
  {
    var proxy = new MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a(new IInterceptor[] { new ActionInterceptor(invocation => { }) });

    // Without a Proceed call ReturnValue stays null, and the test expects reading the DateTime
    // getter to raise NullReferenceException.
    Assert.Throws<NullReferenceException>(() => proxy.Current);
  }

  [Fact]
  public void BinarySerializationRebuildsTheProxy()
  {
    var proxy = new MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a(new IInterceptor[] { new CountingInterceptor() });
    var formatter = new BinaryFormatter();
    var stream = new MemoryStream();
    formatter.Serialize(stream, proxy);
    stream.Position = 0;

    var copy = (MySerializableClassProxy8438a2fa2a454f578927f009c92e1d6a) formatter.Deserialize(stream);

    Assert.Equal(proxy.Current, copy.Current);
    // The proxy was serialized before any call, so the copy's counter starts at 0 and only
    // copy.Current raises it to 1; proxy.Current counts on the original interceptor instead.
    Assert.Equal(1, ((CountingInterceptor) copy.GetInterceptors()[0]).Calls);
  }
}
