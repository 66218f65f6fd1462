// Stand-in for SQL Server, which is not on these machines: a small TDS server on 127.0.0.1 that hands
// each SQL batch to a SQLite file through Mono.Data.Sqlite. It answers PRELOGIN (no encryption),
// LOGIN7 and SQL batches and nothing else: a result set goes back with every column as NVARCHAR, a
// statement's changed-row count in its DONE token, and a SQLite error as a TDS ERROR token, so that
// SqlClient raises SqlException.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Mono.Data.Sqlite;

namespace Stubs
{
    public static class TdsServer
    {
        public static TcpListener Start(int port, string database)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Servers.Background(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Servers.Background(() => Serve(client, database));
                }
            });
            return listener;
        }

        private static void Serve(TcpClient client, string database)
        {
            using (client)
            using (var sqlite = new SqliteConnection("Data Source=" + database))
            {
                sqlite.Open();
                NetworkStream stream = client.GetStream();
                while (true)
                {
                    // A message: packets joined until the one whose status has the end bit 0x01.
                    var message = new MemoryStream();
                    byte[] header;
                    do
                    {
                        header = ReadBytes(stream, 8);
                        int length = (header[2] << 8 | header[3]) - 8;
                        message.Write(ReadBytes(stream, length), 0, length);
                    } while ((header[1] & 0x01) == 0);
                    byte[] request = message.ToArray();
                    var reply = new BinaryWriter(new MemoryStream());
                    if (header[0] == 0x12)
                        reply.Write(new byte[] { 0x01, 0x00, 0x06, 0x00, 0x01, 0xFF, 0x02 }); // ENCRYPTION: not supported
                    else if (header[0] == 0x10)
                        LoginAck(reply);
                    else if (header[0] == 0x01)
                    {
                        int headers = BitConverter.ToInt32(request, 0);
                        Batch(reply, sqlite, Encoding.Unicode.GetString(request, headers, request.Length - headers));
                    }
                    else
                        continue;
                    Send(stream, ((MemoryStream)reply.BaseStream).ToArray());
                }
            }
        }

        /// <summary>
        /// Every login is accepted here: the user name and password in LOGIN7 are never read,
        /// whereas SQL Server checks them.
        /// </summary>
        private static void LoginAck(BinaryWriter w)
        {
            string program = "TDS stand-in";
            w.Write((byte)0xAD);
            w.Write((short)(10 + program.Length * 2));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ShortText(w, program);
            w.Write(new byte[] { 1, 0, 0, 0 });
            Done(w, 0x00, 0x00, 0);
        }

        private static void Batch(BinaryWriter w, SqliteConnection sqlite, string sql)
        {
            try
            {
                using (var command = new SqliteCommand(sql, sqlite))
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (reader.FieldCount > 0)
                    {
                        w.Write((byte)0x81);
                        w.Write((short)reader.FieldCount);
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            w.Write(0);                     // user type
                            w.Write((short)0x0001);         // nullable
                            w.Write((byte)0xE7);            // NVARCHAR, up to 8000 bytes
                            w.Write((short)8000);
                            w.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 });
                            ShortText(w, reader.GetName(i));
                        }
                        long rows = 0;
                        for (; reader.Read(); rows++)
                        {
                            w.Write((byte)0xD1);
                            for (int i = 0; i < reader.FieldCount; i++)
                            {
                                if (reader.IsDBNull(i))
                                {
                                    w.Write((ushort)0xFFFF);
                                    continue;
                                }
                                byte[] value = Encoding.Unicode.GetBytes(Convert.ToString(reader.GetValue(i), CultureInfo.InvariantCulture));
                                w.Write((short)value.Length);
                                w.Write(value);
                            }
                        }
                        Done(w, 0x11, 0xC1, rows);
                    }
                    reader.Close();
                    Done(w, 0x10, 0xC3, Math.Max(0, reader.RecordsAffected));
                }
            }
            catch (SqliteException e)
            {
                w.BaseStream.SetLength(0);
                byte[] message = Encoding.Unicode.GetBytes(e.Message);
                w.Write((byte)0xAA);
                w.Write((short)(14 + message.Length));
                w.Write(50000);                             // number
                w.Write((byte)1);                           // state
                w.Write((byte)16);                          // class
                w.Write((short)(message.Length / 2));
                w.Write(message);
                w.Write((byte)0);                           // server name
                w.Write((byte)0);                           // procedure name
                w.Write(1);                                 // line number
                Done(w, 0x02, 0x00, 0);
            }
        }

        private static void Done(BinaryWriter w, int status, int command, long rows)
        {
            w.Write((byte)0xFD);
            w.Write((short)status);
            w.Write((short)command);
            w.Write(rows);
        }

        private static void ShortText(BinaryWriter w, string text)
        {
            w.Write((byte)text.Length);
            w.Write(Encoding.Unicode.GetBytes(text));
        }

        // Sends a reply as tabular-result packets (type 0x04) of at most 4096 bytes.
        private static void Send(Stream stream, byte[] data)
        {
            int offset = 0;
            for (byte id = 1; ; id++)
            {
                int size = Math.Min(4088, data.Length - offset);
                bool last = offset + size == data.Length;
                stream.Write(new byte[] { 0x04, (byte)(last ? 1 : 0), (byte)((size + 8) >> 8), (byte)(size + 8), 0, 0, id, 0 }, 0, 8);
                stream.Write(data, offset, size);
                offset += size;
                if (last)
                    return;
            }
        }

        private static byte[] ReadBytes(Stream stream, int count)
        {
            var data = new byte[count];
            for (int read = 0; read < count; )
            {
                int n = stream.Read(data, read, count - read);
                if (n == 0)
                    throw new EndOfStreamException();
                read += n;
            }
            return data;
        }
    }
}
