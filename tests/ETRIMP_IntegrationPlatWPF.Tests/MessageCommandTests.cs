/*
 * Tests MessageCommand's move of messages between two XML files under the application base
 * directory. Prepare writes both files, MessageServerToClient copies from server to client, and
 * ReadAllMessageOnClient reads the client file back. UpdateMessageToClient and GetMessageTextById
 * then work on that client file. Every test overwrites both files first, so results do not depend
 * on test order. The paths are shared, so the tests sit in one collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ETRIMP_IntegrationPlatWPF.Command;
using Xunit;

namespace ETRIMP_IntegrationPlatWPF.Tests
{
    /// <summary>
    /// The platform's message transfer: messages move from the server file to the client file,
    /// only those newer than the client's highest id.
    /// </summary>
    [Collection("platform files")]
    public class MessageCommandTests
    {
        /// <summary>
        /// Both paths are fixed under the base directory, so every test in the collection reads and
        /// writes the same two files.
        /// </summary>
        static readonly string serverFile = AppDomain.CurrentDomain.BaseDirectory + "ExpressRecordFiles\\MessageData.xml";
        static readonly string clientFile = AppDomain.CurrentDomain.BaseDirectory + "ClientMessageServerClient" + "\\MessageData.xml";

        /// <summary>
        /// A server message carries only its id, title and time, with no read flag; the tests
        /// expect a copied message to read as unread.
        /// </summary>
        static XElement Message(int id, string title)
        {
            return new XElement("message", new XAttribute("messageId", id),
                new XElement("messageTitle", title), new XElement("messageTime", "2024-03-05 10:00:00"));
        }

        /// <summary>
        /// The folders are created first because saving an XElement to a path whose folder is
        /// missing throws; saving also replaces whatever the previous test left.
        /// </summary>
        static void Prepare(XElement server, XElement client)
        {
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "ExpressRecordFiles");
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "ClientMessageServerClient");
            server.Save(serverFile);
            client.Save(clientFile);
        }

        [Fact]
        public void An_empty_client_receives_every_server_message_unread()
        {
            Prepare(new XElement("messages", Message(1, "a"), Message(2, "b")), new XElement("messages"));

            new MessageCommand().MessageServerToClient();

            var client = new MessageCommand().ReadAllMessageOnClient();
            Assert.Equal(new[] { 1, 2 }, client.Select(m => m.MessageId).ToArray());
            Assert.All(client, m => Assert.False(m.IsOrNotRead));
            Assert.Equal("b", client[1].MessageTitle);
        }

        [Fact]
        public void Only_messages_above_the_clients_highest_id_are_copied()
        {
            // The client already holds id 3, marked read, so with server ids 2, 3, 4 and 9 only 4
            // and 9 are above the highest client id and get copied; 2 is skipped although the
            // client never had it.
            var client = new XElement("messages",
                new XElement("message", new XAttribute("messageId", 3), new XAttribute("isOrNotRead", true), new XAttribute("isFocus", false),
                    new XElement("messageTitle", "old"), new XElement("messageTime", "2024-03-01 08:00:00")));
            Prepare(new XElement("messages", Message(2, "older"), Message(3, "same"), Message(4, "new"), Message(9, "newest")), client);

            new MessageCommand().MessageServerToClient();

            var read = new MessageCommand().ReadAllMessageOnClient();
            Assert.Equal(new[] { 3, 4, 9 }, read.Select(m => m.MessageId).ToArray());
            // The existing message keeps its read flag, since the copy adds after it rather than
            // rewriting it.
            Assert.True(read[0].IsOrNotRead);
        }

        [Fact]
        public void Marking_a_message_read_changes_only_that_message()
        {
            Prepare(new XElement("messages", Message(5, "x"), Message(6, "y")), new XElement("messages"));
            // One command instance serves every call in this test.
            var command = new MessageCommand();
            command.MessageServerToClient();

            var message = command.ReadAllMessageOnClient().Single(m => m.MessageId == 6);
            message.IsOrNotRead = true;
            // Only the changed flag of message 6 is written back; message 5 must still read as
            // unread.
            command.UpdateMessageToClient(message);

            var read = command.ReadAllMessageOnClient();
            Assert.False(read.Single(m => m.MessageId == 5).IsOrNotRead);
            Assert.True(read.Single(m => m.MessageId == 6).IsOrNotRead);
            // The id is passed as a string; the known id 6 gives its title "y" and the unknown id
            // 7 gives null.
            Assert.Equal("y", command.GetMessageTextById("6"));
            Assert.Null(command.GetMessageTextById("7"));
        }
    }
}
