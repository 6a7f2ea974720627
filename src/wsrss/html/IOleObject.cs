namespace wsrss.html
{
    /// <summary>
    /// The browser engine's object, as far as the program talks to it: it takes the client site
    /// through which the engine calls back.
    /// </summary>
    public interface IOleObject
    {
        void SetClientSite(object clientSite);
    }
}
