using System;

using Facebook.MiniJSON;

namespace Facebook
{
    /// <summary>
    /// Delegate for all Facebook calls.
    /// </summary>
    public delegate void FacebookDelegate(FBResult result);

}
