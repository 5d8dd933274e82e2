/*
 * Maps a TMsg message to a newly allocated ADataSet.
 */
namespace BriraVo.Communication
{
    public interface IDataSetProtocol<TMsg>
    {
        ADataSet AllocateAndMapToDataSet(TMsg message);
    }
}
