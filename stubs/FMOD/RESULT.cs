// Stand-in for FMOD's RESULT codes (FMOD low-level API, not rebuilt): the two results the stand-in returns.
namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE,
    }
}
