namespace PenStyling
{
    internal partial class PenWrapper
    {
        /// <summary>
        /// Hook for a part that keeps track of wrappers; without one the call compiles away.
        /// 中文：跟踪包装器实例的挂钩；没有实现时调用被编译器移除。
        /// </summary>
        partial void RegisterInstance(PenWrapper instance);
    }
}
