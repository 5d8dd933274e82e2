// Stand-in for the AsyncBridge package's TaskEx, which no registry here serves: the members that
// ZIGBEEPort calls, handing on to the framework's Task.
namespace System.Threading.Tasks
{
    public static class TaskEx
    {
        public static Task Run(Action action, CancellationToken cancellationToken)
        {
            return Task.Run(action, cancellationToken);
        }

        public static Task<TResult> Run<TResult>(Func<TResult> function, CancellationToken cancellationToken)
        {
            return Task.Run(function, cancellationToken);
        }

        public static Task<TResult> FromResult<TResult>(TResult result)
        {
            return Task.FromResult(result);
        }
    }
}
