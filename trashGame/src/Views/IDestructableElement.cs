/*
 * Adds destroy, restore and a destroyed-state query to a view element.
 */
namespace trashGame.Views
{
    public interface IDestructableElement: IViewElement
    {
        void          Restore();
        void          Destroy();
        bool          IsDestroyed { get; }
    }
}
