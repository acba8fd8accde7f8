/*
 * Lets a detail page hand its result back to a parent as an untyped object.
 */
namespace SelteTec.Contracts
{
    public interface IDetailPageParent
    {
        void OnDetailDataReady(object data);
    }
}
