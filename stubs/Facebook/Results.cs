// Stand-in for the Facebook SDK for Unity's result interfaces (Facebook.Unity, not rebuilt).
namespace Facebook.Unity
{
    public interface IResult
    {
        bool Cancelled { get; }

        string Error { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IShareResult : IResult
    {
    }
}
