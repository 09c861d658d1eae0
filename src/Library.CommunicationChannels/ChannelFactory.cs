/*
 * Maps a Protocol to a new channel: RS232 gets a serial channel with default settings, and every
 * other value gets null.
 */
using Common.Services;

namespace Library.CommunicationChannels
{
    public class ChannelFactory
    {
        public static ICommunicationChannel GetCommunicationChannel(Protocol protocol)
        {
            if(protocol == Protocol.RS232)
            {
                return new RS232CommunicationChannel();
            }

            return null;
        }
    }
}
