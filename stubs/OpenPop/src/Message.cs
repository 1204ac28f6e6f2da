// Stand-in for OpenPop.NET's OpenPop.Mime.Message, MessagePart and Header.MessageHeader: the
// members that EMailAcknowledgementEnumerator calls, over a MimeKit message fetched by MailKit.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MimeKit;
using OpenPop.Mime.Header;

namespace OpenPop.Mime
{
    public class Message
    {
        private readonly MimeMessage mMessage;

        public Message(MimeMessage message)
        {
            mMessage = message;
            Headers = new MessageHeader(message.Subject);
        }

        public MessageHeader Headers { get; private set; }

        /// <summary>
        /// Every part that is an attachment or carries a file name, in message order.
        /// </summary>
        public List<MessagePart> FindAllAttachments()
        {
            return mMessage.BodyParts.OfType<MimePart>()
                .Where(part => part.IsAttachment || part.FileName != null)
                .Select(part => new MessagePart(part))
                .ToList();
        }
    }

    public class MessagePart
    {
        private readonly MimePart mPart;

        public MessagePart(MimePart part)
        {
            mPart = part;
        }

        public string FileName
        {
            get { return mPart.FileName ?? string.Empty; }
        }

        /// <summary>
        /// Writes the decoded body of the part to the file, replacing it.
        /// </summary>
        public void Save(FileInfo file)
        {
            using (FileStream stream = file.Create())
            {
                mPart.Content.DecodeTo(stream);
            }
        }
    }
}

namespace OpenPop.Mime.Header
{
    public class MessageHeader
    {
        public MessageHeader(string subject)
        {
            Subject = subject;
        }

        public string Subject { get; private set; }
    }
}
