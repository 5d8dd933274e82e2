namespace BriraVo.Communication
{
    //
    //  Callback to allow this layer to send data from those layers
    //  This allows to use the layer in a standalone basis without linking it to a driver directly
    //
    public delegate bool dCallOnSend<TItem>(TItem item);

    //
    //  Callback to allow results after the driver processes a transaction
    //
    public delegate bool dCallOnReceive<TItem>(TItem item);

    //
    //  Callback to allow this layer to signal to the hosting port
    //
    public delegate bool dCallOnOperation(Operation operation);
}
