namespace BlueLink.Interface {
    /// <summary>
    /// Control interface.
    /// </summary>
    public interface ISocketRun {

        /// <summary>
        /// Run.
        /// </summary>
		void Run();
    }
}
