namespace CommonUI
{
    using FairyGUI;

    /// <summary>
    /// 节点对象池: 节点播放结束后交还给池
    /// </summary>
    public interface IObjectPool
    {
        /// <summary>
        /// Takes the base GObject, so any FairyGUI node type can be returned.
        /// </summary>
        void ReturnToPool(GObject obj);
    }
}
