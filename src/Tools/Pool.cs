namespace Tools
{
    /// <summary>
    /// A store of reusable objects of type T. Nothing is kept in it yet.
    /// </summary>
    public class Pool<T>
    {
    }
}
