/*
 * Contract for a hook that receives an intercepted call's invocation and may call Proceed.
 */
using Castle.DynamicProxy;

namespace Castle.Core.Interceptor
{
  public interface IInterceptor
  {
    void Intercept(AbstractInvocation invocation);
  }
}
