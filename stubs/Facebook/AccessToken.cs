// Stand-in for the Facebook SDK for Unity's AccessToken (Facebook.Unity, not rebuilt): no one is logged in, so there is no current token.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public class AccessToken
    {
        public static AccessToken CurrentAccessToken
        {
            get { return null; }
        }

        public string UserId { get; private set; }

        public IEnumerable<string> Permissions { get; private set; }
    }
}
