namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// A list of items of which the registration enables only some (e.g. timestamp URLs).
    /// </summary>
    public interface IEnabledItems<T>
    {
        bool IsEnabledItem(T item);
    }
}
