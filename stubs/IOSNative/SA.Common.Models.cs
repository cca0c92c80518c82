// Stand-in for Stan's Assets' SA.Common.Models (IOS Native, not rebuilt): inert result and error types.
namespace SA.Common.Models
{
    public class Error
    {
        public string Message { get; private set; }
    }

    public class Result
    {
        public bool IsSucceeded { get; private set; }

        public Error Error { get; private set; }
    }
}
