/*
 * Lets callers reach a proxy's target object and its interceptor array.
 */
namespace Castle.Core.Interceptor
{
  public interface IProxyTargetAccessor
  {
    object DynProxyGetTarget();

    IInterceptor[] GetInterceptors();
  }
}
