/*
 * Carries one intercepted call through its interceptor array: each Proceed hands the invocation to
 * the next interceptor, and after the last one it calls InvokeMethodOnTarget, whose result
 * interceptors can read or replace through ReturnValue.
 */
using System;
using System.Reflection;
using Castle.Core.Interceptor;

namespace Castle.DynamicProxy
{
  [Serializable]
  public abstract class AbstractInvocation
  {
    private readonly IInterceptor[] interceptors;
    private int nextInterceptor;

    protected AbstractInvocation(object target, object proxy, IInterceptor[] interceptors, Type targetType, MethodInfo proxiedMethod, object[] arguments)
    {
      this.interceptors = interceptors;
      Method = proxiedMethod;
    }

    public MethodInfo Method { get; }

    public object ReturnValue { get; set; }

    public abstract void InvokeMethodOnTarget();

    public void Proceed()
    {
      // With interceptors A and B, A's Proceed calls B and B's Proceed calls the target; an empty
      // array goes straight to the target.
      if (nextInterceptor < interceptors.Length)
      {
        interceptors[nextInterceptor++].Intercept(this);
      }
      else
      {
        InvokeMethodOnTarget();
      }
    }
  }
}
