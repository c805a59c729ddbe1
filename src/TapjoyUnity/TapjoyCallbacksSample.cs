namespace TapjoyUnity
{
    /// <summary>
    /// A sample script that gets us instantiated at runtime.
    /// </summary>
    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        /// <summary>
        /// Gives the runtime callbacks a subclass. No user id is supplied.
        /// </summary>
        public override string GetFyberUserId()
        {
            return string.Empty;
        }
    }
}
