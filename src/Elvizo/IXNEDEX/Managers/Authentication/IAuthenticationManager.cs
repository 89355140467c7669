namespace Elvizo.IXNEDEX.Managers.Authentication
{
    /// <summary>
    /// Signs the user in to the server; Authenticated tells whether that succeeded.
    /// </summary>
    public interface IAuthenticationManager
    {
        bool Authenticated { get; }
    }
}
