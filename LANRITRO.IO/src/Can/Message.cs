namespace LANRITRO.IO.Can
{
    /// <summary>
    /// Message
    /// </summary>
    public class Message
    {
        /// <summary>
        /// Plain holder; Data is stored by reference, not copied, so later changes to the passed
        /// array show through.
        /// </summary>
        uint id;
        byte[] data;
        byte messageType;

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public uint Id { get { return id; } set { id = value; } }     // Message key
        /// <summary>
        /// Gets or sets the data.
        /// </summary>
        /// <value>The data.</value>
        public byte[] Data { get { return data; } set { data = value; } }     // Message value
        /// <summary>
        /// Gets or sets the type of the message.
        /// </summary>
        /// <value>The type of the message.</value>
        public byte MessageType { get { return messageType; } set { messageType = value; } }    // message type

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="T:LANRITRO.IO.Can.Message"/> class.
        /// </summary>
        public Message()
        {
        }

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="T:LANRITRO.IO.Can.Message"/> class.
        /// </summary>
        /// <param name="id">Identifier.</param>
        /// <param name="bytes">Bytes.</param>
        /// <param name="messageType">Message type.</param>
        public Message(uint id, byte[] bytes, byte messageType)
        {
            // No validation: id, bytes and messageType are kept exactly as given, including a null
            // array.
            this.id = id;
            this.data = bytes;
            this.messageType = messageType;
        }
    }
}
