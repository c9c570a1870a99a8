namespace MethodTimer
{
    /// <summary>
    /// Marks a method whose run time is to be measured.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Class)]
    public sealed class TimeAttribute : Attribute
    {
    }
}
