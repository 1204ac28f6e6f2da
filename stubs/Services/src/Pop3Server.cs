/*
 * Stand-in services: the archive's POP3 box. Mails are kept as .eml files in <data>/mailbox (in
 * the order they came); the POP3 server (RFC 1939: USER/PASS, STAT, LIST, UIDL, RETR, TOP, DELE,
 * RSET, NOOP, QUIT, plus CAPA) serves them to the one user of the command line. Deletions take
 * effect at QUIT; one session at a time holds the box ([IN-USE] otherwise).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Services
{
    public class Mailbox
    {
        private readonly string mDir;
        private int mSequence;

        public Mailbox(string directory)
        {
            mDir = directory;
            Directory.CreateDirectory(mDir);
        }

        public void Add(string message)
        {
            lock (this)
            {
                string name = DateTime.UtcNow.ToString("yyyyMMddHHmmssfff") + "-" + (++mSequence).ToString("D4") + ".eml";
                File.WriteAllText(Path.Combine(mDir, name), message, Encoding.ASCII);
            }
        }

        /// <summary>The messages' paths, oldest first.</summary>
        public List<string> Messages()
        {
            lock (this)
            {
                return Directory.GetFiles(mDir, "*.eml").OrderBy(f => Path.GetFileName(f), StringComparer.Ordinal).ToList();
            }
        }

        public void Delete(IEnumerable<string> paths)
        {
            lock (this)
            {
                foreach (string path in paths) File.Delete(path);
            }
        }
    }

    /// <summary>A MIME message with a text part and one attachment.</summary>
    public static class Mail
    {
        public static string Build(string to, string subject, string text, string attachmentName, byte[] attachment)
        {
            string boundary = "=_services_" + Guid.NewGuid().ToString("N");
            StringBuilder m = new StringBuilder();
            m.Append("From: archivum@127.0.0.1\r\n");
            m.Append("To: ").Append(to).Append("@127.0.0.1\r\n");
            m.Append("Subject: =?utf-8?B?").Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(subject))).Append("?=\r\n");
            m.Append("Date: ").Append(DateTime.UtcNow.ToString("ddd, dd MMM yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture)).Append(" +0000\r\n");
            m.Append("Message-ID: <").Append(Guid.NewGuid().ToString("N")).Append("@127.0.0.1>\r\n");
            m.Append("MIME-Version: 1.0\r\n");
            m.Append("Content-Type: multipart/mixed; boundary=\"").Append(boundary).Append("\"\r\n\r\n");
            m.Append("--").Append(boundary).Append("\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Transfer-Encoding: base64\r\n\r\n");
            m.Append(Base64Lines(Encoding.UTF8.GetBytes(text)));
            m.Append("--").Append(boundary).Append("\r\nContent-Type: application/octet-stream; name=\"").Append(attachmentName).Append("\"\r\n");
            m.Append("Content-Disposition: attachment; filename=\"").Append(attachmentName).Append("\"\r\n");
            m.Append("Content-Transfer-Encoding: base64\r\n\r\n");
            m.Append(Base64Lines(attachment));
            m.Append("--").Append(boundary).Append("--\r\n");
            return m.ToString();
        }

        private static string Base64Lines(byte[] data)
        {
            string b64 = Convert.ToBase64String(data);
            StringBuilder s = new StringBuilder();
            for (int i = 0; i < b64.Length; i += 76)
            {
                s.Append(b64, i, Math.Min(76, b64.Length - i)).Append("\r\n");
            }
            return s.ToString();
        }
    }

    public class Pop3Server : IDisposable
    {
        private readonly TcpListener mListener;
        private readonly string mUser, mPassword;
        private readonly Mailbox mMailbox;
        private int mLocked;

        public Pop3Server(int port, string user, string password, Mailbox mailbox)
        {
            mUser = user;
            mPassword = password;
            mMailbox = mailbox;
            mListener = new TcpListener(IPAddress.Loopback, port);
            mListener.Start();
            new Thread(Accept) { IsBackground = true, Name = "POP3" }.Start();
        }

        private void Accept()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = mListener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        private void Serve(TcpClient client)
        {
            bool locked = false;
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    StreamWriter writer = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true };
                    writer.WriteLine("+OK POP3 archive box ready");
                    string user = null;
                    List<string> messages = null;
                    HashSet<int> deleted = new HashSet<int>();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        string[] parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                        string command = parts.Length > 0 ? parts[0].ToUpperInvariant() : "";
                        string arg = parts.Length > 1 ? parts[1] : null;
                        if (command == "QUIT")
                        {
                            if (messages != null)
                            {
                                mMailbox.Delete(deleted.Select(i => messages[i - 1]));
                            }
                            writer.WriteLine("+OK bye");
                            return;
                        }
                        if (command == "CAPA")
                        {
                            writer.WriteLine("+OK\r\nUSER\r\nUIDL\r\nTOP\r\n.");
                            continue;
                        }
                        if (messages == null)
                        {
                            if (command == "USER" && arg != null)
                            {
                                user = arg;
                                writer.WriteLine("+OK");
                            }
                            else if (command == "PASS" && user != null)
                            {
                                string password = line.Length > 5 ? line.Substring(5) : "";
                                if (user != mUser || password != mPassword)
                                {
                                    user = null;
                                    writer.WriteLine("-ERR [AUTH] invalid user name or password");
                                }
                                else if (Interlocked.CompareExchange(ref mLocked, 1, 0) != 0)
                                {
                                    writer.WriteLine("-ERR [IN-USE] maildrop locked");
                                }
                                else
                                {
                                    locked = true;
                                    messages = mMailbox.Messages();
                                    writer.WriteLine("+OK maildrop has " + messages.Count + " messages");
                                }
                            }
                            else
                            {
                                writer.WriteLine("-ERR authenticate first");
                            }
                            continue;
                        }
                        int n;
                        bool hasNumber = int.TryParse(arg, out n);
                        bool valid = hasNumber && n >= 1 && n <= messages.Count && !deleted.Contains(n);
                        IEnumerable<int> live = Enumerable.Range(1, messages.Count).Where(i => !deleted.Contains(i));
                        switch (command)
                        {
                            case "STAT":
                                writer.WriteLine("+OK " + live.Count() + " " + live.Sum(i => Size(messages[i - 1])));
                                break;
                            case "LIST":
                            case "UIDL":
                                Func<int, string> value = i => command == "LIST" ? Size(messages[i - 1]).ToString() : Path.GetFileNameWithoutExtension(messages[i - 1]);
                                if (arg == null)
                                {
                                    writer.WriteLine("+OK\r\n" + string.Concat(live.Select(i => i + " " + value(i) + "\r\n")) + ".");
                                }
                                else
                                {
                                    writer.WriteLine(valid ? "+OK " + n + " " + value(n) : "-ERR no such message");
                                }
                                break;
                            case "RETR":
                            case "TOP":
                                if (!valid)
                                {
                                    writer.WriteLine("-ERR no such message");
                                    break;
                                }
                                string[] lines = File.ReadAllText(messages[n - 1], Encoding.ASCII).Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
                                if (command == "TOP")
                                {
                                    int body = Array.IndexOf(lines, "");
                                    // TOP without a line count is answered here as if the count
                                    // were 0, while RFC 1939 requires both arguments.
                                    int keep = parts.Length > 2 ? int.Parse(parts[2]) : 0;
                                    lines = lines.Take(body < 0 ? lines.Length : Math.Min(lines.Length, body + 1 + keep)).ToArray();
                                }
                                StringBuilder answer = new StringBuilder("+OK\r\n");
                                foreach (string l in lines)
                                {
                                    answer.Append(l.StartsWith(".") ? "." + l : l).Append("\r\n");
                                }
                                writer.WriteLine(answer.Append(".").ToString());
                                break;
                            case "DELE":
                                if (valid) deleted.Add(n);
                                writer.WriteLine(valid ? "+OK deleted" : "-ERR no such message");
                                break;
                            case "RSET":
                                deleted.Clear();
                                writer.WriteLine("+OK");
                                break;
                            case "NOOP":
                                writer.WriteLine("+OK");
                                break;
                            default:
                                writer.WriteLine("-ERR unknown command");
                                break;
                        }
                    }
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                if (locked)
                {
                    Interlocked.Exchange(ref mLocked, 0);
                }
            }
        }

        private static long Size(string path)
        {
            return new FileInfo(path).Length;
        }

        public void Dispose()
        {
            mListener.Stop();
        }
    }
}
