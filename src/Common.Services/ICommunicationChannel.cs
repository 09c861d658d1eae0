/*
 * Defines a text channel that is opened, sends strings, raises events when data arrives or it is
 * ready for the next command, and is closed; Prompt and NewLine are settable.
 */
using System;

namespace Common.Services
{
    public interface ICommunicationChannel
    {
        void SendMessage(string message);

        void Open();

        void CloseChannel();

        event DataReceivedEventHandler DataReceived;

        event EventHandler ReadyForNextCommandEvent;

        string Prompt { get; set; }

        string NewLine { get; set; }
    }
}
