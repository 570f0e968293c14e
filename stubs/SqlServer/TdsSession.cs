// Stand-in for Microsoft SQL Server: one client connection, spoken to in TDS 7.4
// (the layouts of the MS-TDS specification). Each SQL batch or sp_executesql call is
// turned into SQLite's dialect and run on the shared SQLite connection, one at a time.
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

class TdsSession
{
    static readonly object Gate = new object();
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    const int PacketSize = 4096;
    const byte Done = 0xFD, DoneProc = 0xFE, DoneInProc = 0xFF;
    const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;

    readonly TcpClient client;
    readonly NetworkStream net;
    readonly SqliteConnection db;
    byte packetId;

    public TdsSession(TcpClient client, SqliteConnection db)
    {
        this.client = client;
        this.net = client.GetStream();
        this.db = db;
    }

    public void Serve()
    {
        using (client)
        {
            try
            {
                while (ReadMessage(out byte type, out byte[] body))
                {
                    var answer = new BinaryWriter(new MemoryStream());
                    switch (type)
                    {
                        case 0x12: PreLogin(answer); break;
                        case 0x10: Login(answer); break;
                        case 0x01: Batch(answer, body); break;
                        case 0x03: Rpc(answer, body); break;
                        // An attention is answered with a DONE carrying only the attention bit and
                        // cancels nothing, since each request is answered in full before the next
                        // message is read; SQL Server stops the running batch.
                        case 0x06: WriteDone(answer, Done, DoneAttention, 0, 0); break;
                        default: throw new InvalidDataException("unknown packet type " + type);
                    }
                    Send(((MemoryStream)answer.BaseStream).ToArray());
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("connection closed: " + e.Message);
            }
        }
    }

    // A message is one or more packets: an 8-byte header, the last with status bit 0x01.
    bool ReadMessage(out byte type, out byte[] body)
    {
        var message = new MemoryStream();
        type = 0;
        byte[] header = new byte[8];
        while (true)
        {
            if (net.ReadAtLeast(header, header.Length, throwOnEndOfStream: false) < header.Length)
            {
                body = null;
                if (message.Length == 0) return false;
                throw new IOException("connection ended inside a message");
            }
            type = header[0];
            byte[] payload = new byte[((header[2] << 8) | header[3]) - 8];
            net.ReadExactly(payload);
            message.Write(payload);
            if ((header[1] & 0x01) != 0) break;
        }
        body = message.ToArray();
        return true;
    }

    void Send(byte[] message)
    {
        int offset = 0;
        do
        {
            int length = Math.Min(PacketSize - 8, message.Length - offset);
            bool last = offset + length == message.Length;
            int total = length + 8;
            net.Write(new byte[] { 0x04, (byte)(last ? 0x01 : 0x00), (byte)(total >> 8), (byte)total, 0, 0, ++packetId, 0 });
            net.Write(message, offset, length);
            offset += length;
        } while (offset < message.Length);
    }

    // Options VERSION, ENCRYPTION (0x02: not supported, so no TLS), INSTOPT, MARS, then the terminator.
    static void PreLogin(BinaryWriter w)
    {
        byte[] options = { 0x00, 0x01, 0x02, 0x04 };
        byte[][] data = { new byte[] { 11, 0, 0, 0, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[] { 0x00 } };
        int offset = options.Length * 5 + 1;
        for (int i = 0; i < options.Length; i++)
        {
            w.Write(options[i]);
            w.Write(new byte[] { (byte)(offset >> 8), (byte)offset, 0, (byte)data[i].Length });
            offset += data[i].Length;
        }
        w.Write((byte)0xFF);
        foreach (byte[] d in data) w.Write(d);
    }

    // Any login is taken: the collation ENVCHANGE, LOGINACK for TDS 7.4, DONE.
    static void Login(BinaryWriter w)
    {
        w.Write((byte)0xE3);
        w.Write((ushort)(3 + Collation.Length));
        w.Write((byte)7);
        w.Write((byte)Collation.Length);
        w.Write(Collation);
        w.Write((byte)0);

        string program = "SqlServer stand-in";
        w.Write((byte)0xAD);
        w.Write((ushort)(1 + 4 + 1 + program.Length * 2 + 4));
        w.Write((byte)1);
        w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
        WriteBVarchar(w, program);
        w.Write(new byte[] { 11, 0, 0, 0 });
        WriteDone(w, Done, 0, 0, 0);
    }

    void Batch(BinaryWriter w, byte[] body)
    {
        int headers = BitConverter.ToInt32(body, 0);
        Execute(w, Encoding.Unicode.GetString(body, headers, body.Length - headers), new List<(string, object)>(), false);
    }

    // sp_executesql: the statement, the declarations, then the values.
    void Rpc(BinaryWriter w, byte[] body)
    {
        var r = new BinaryReader(new MemoryStream(body));
        r.BaseStream.Position = r.ReadInt32();
        if (r.ReadUInt16() != 0xFFFF || r.ReadUInt16() != 10) throw new NotSupportedException("only sp_executesql is served");
        r.ReadUInt16();
        var parameters = new List<(string, object)>();
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            string name = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            r.ReadByte();
            parameters.Add((name, ReadValue(r)));
        }
        Execute(w, (string)parameters[0].Item2, parameters.Skip(2).ToList(), true);
    }

    static object ReadValue(BinaryReader r)
    {
        byte type = r.ReadByte();
        switch (type)
        {
            case 0xE7: // NVARCHAR
                ushort max = r.ReadUInt16();
                r.ReadBytes(Collation.Length);
                byte[] text = max == 0xFFFF ? ReadPlp(r) : ReadBytesOrNull(r, r.ReadUInt16(), 0xFFFF);
                return text == null ? DBNull.Value : Encoding.Unicode.GetString(text);
            case 0x63: // NTEXT
                r.ReadInt32();
                r.ReadBytes(Collation.Length);
                byte[] ntext = ReadBytesOrNull(r, r.ReadInt32(), -1);
                return ntext == null ? DBNull.Value : Encoding.Unicode.GetString(ntext);
            case 0x22: // IMAGE
                r.ReadInt32();
                return (object)ReadBytesOrNull(r, r.ReadInt32(), -1) ?? DBNull.Value;
            default:
                throw new NotSupportedException("parameter type 0x" + type.ToString("X2"));
        }
    }

    static byte[] ReadBytesOrNull(BinaryReader r, int length, int nullLength)
    {
        return length == nullLength ? null : r.ReadBytes(length);
    }

    static byte[] ReadPlp(BinaryReader r)
    {
        if (r.ReadUInt64() == ulong.MaxValue) return null;
        var value = new MemoryStream();
        for (int chunk = r.ReadInt32(); chunk != 0; chunk = r.ReadInt32()) value.Write(r.ReadBytes(chunk));
        return value.ToArray();
    }

    void Execute(BinaryWriter w, string sql, List<(string Name, object Value)> parameters, bool rpc)
    {
        byte final = rpc ? DoneProc : Done;
        // All sessions share one lock and one SQLite connection, so statements from different
        // clients run one after another and share transaction state, unlike SQL Server, where each
        // connection has its own session.
        lock (Gate)
        {
            try
            {
                using var cmd = db.CreateCommand();
                cmd.CommandText = ToSqlite(sql);
                foreach (var p in parameters) cmd.Parameters.AddWithValue("@" + p.Name.TrimStart('@').ToLowerInvariant(), p.Value);
                byte inner = rpc ? DoneInProc : Done;
                using var reader = cmd.ExecuteReader();
                do
                {
                    if (reader.FieldCount > 0) WriteDone(w, inner, DoneMore | DoneCount, 0xC1, WriteResult(w, reader));
                } while (reader.NextResult());
                if (reader.RecordsAffected >= 0) WriteDone(w, inner, DoneMore | DoneCount, CommandOf(sql), reader.RecordsAffected);
            }
            catch (SqliteException e)
            {
                // A failing statement discards everything already written for this request, so
                // rows from earlier statements in the same batch are never sent; SQL Server sends
                // them before the error.
                w.BaseStream.SetLength(0);
                WriteError(w, e.Message);
                WriteDone(w, final, DoneError, 0, 0);
                return;
            }
        }
        if (rpc)
        {
            // The RETURNSTATUS token always carries 0.
            w.Write((byte)0x79);
            w.Write(0);
        }
        WriteDone(w, final, 0, 0, 0);
    }

    static ushort CommandOf(string sql)
    {
        switch (sql.TrimStart().Split(' ', '\t', '\r', '\n')[0].ToLowerInvariant())
        {
            case "insert": return 0xC3;
            case "delete": return 0xC4;
            case "update": return 0xC5;
            default: return 0;
        }
    }

    // Integer columns go as INTN(4), blobs as VARBINARY(max), all else as NVARCHAR(max).
    static long WriteResult(BinaryWriter w, SqliteDataReader reader)
    {
        int count = reader.FieldCount;
        string[] declared = Enumerable.Range(0, count).Select(reader.GetDataTypeName).ToArray();
        var rows = new List<object[]>();
        while (reader.Read())
        {
            object[] row = new object[count];
            reader.GetValues(row);
            rows.Add(row);
        }

        char[] kinds = new char[count];
        for (int i = 0; i < count; i++)
        {
            var values = rows.Select(row => row[i]).Where(v => !(v is DBNull)).ToList();
            string type = declared[i].ToUpperInvariant();
            // The column type is inferred from the returned values, falling back to the declared
            // name only when every value is NULL, whereas SQL Server types a column by its
            // declaration.
            kinds[i] = values.Count == 0
                ? (type.Contains("INT") ? 'i' : type.Contains("IMAGE") || type.Contains("BLOB") || type.Contains("BINARY") ? 'b' : 's')
                : values.All(v => v is long) ? 'i' : values.All(v => v is byte[]) ? 'b' : 's';
        }

        w.Write((byte)0x81);
        w.Write((ushort)count);
        for (int i = 0; i < count; i++)
        {
            w.Write(0);
            w.Write((ushort)0x0001);
            if (kinds[i] == 'i')
            {
                w.Write((byte)0x26);
                w.Write((byte)4);
            }
            else
            {
                w.Write((byte)(kinds[i] == 'b' ? 0xA5 : 0xE7));
                w.Write((ushort)0xFFFF);
                if (kinds[i] == 's') w.Write(Collation);
            }
            WriteBVarchar(w, reader.GetName(i));
        }

        foreach (object[] row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < count; i++)
            {
                if (kinds[i] == 'i')
                {
                    w.Write((byte)(row[i] is DBNull ? 0 : 4));
                    if (!(row[i] is DBNull)) w.Write(checked((int)(long)row[i]));
                }
                else
                {
                    WritePlp(w, row[i] is DBNull ? null : kinds[i] == 'b' ? (byte[])row[i] : Encoding.Unicode.GetBytes(Convert.ToString(row[i])));
                }
            }
        }
        return rows.Count;
    }

    static void WritePlp(BinaryWriter w, byte[] value)
    {
        if (value == null)
        {
            w.Write(ulong.MaxValue);
            return;
        }
        w.Write((ulong)value.Length);
        if (value.Length > 0)
        {
            w.Write(value.Length);
            w.Write(value);
        }
        w.Write(0);
    }

    static void WriteError(BinaryWriter w, string message)
    {
        string server = "SqlServer stand-in";
        w.Write((byte)0xAA);
        w.Write((ushort)(4 + 1 + 1 + 2 + message.Length * 2 + 1 + server.Length * 2 + 1 + 4));
        // Every error goes out as number 50000, state 1, class 16 with SQLite's message, whereas
        // SQL Server sends the number of the specific error.
        w.Write(50000);
        w.Write((byte)1);
        w.Write((byte)16);
        w.Write((ushort)message.Length);
        w.Write(Encoding.Unicode.GetBytes(message));
        WriteBVarchar(w, server);
        WriteBVarchar(w, "");
        w.Write(1);
    }

    static void WriteDone(BinaryWriter w, byte token, ushort status, ushort command, long count)
    {
        w.Write(token);
        w.Write(status);
        w.Write(command);
        w.Write(count);
    }

    static void WriteBVarchar(BinaryWriter w, string text)
    {
        w.Write((byte)text.Length);
        w.Write(Encoding.Unicode.GetBytes(text));
    }

    // SQL Server's rules where SQLite's differ, as far as the project's statements need them:
    // comments and N'...' literals, parameter names in any case, IDENTITY keys, DELETE without FROM.
    public static string ToSqlite(string sql)
    {
        return Regex.Replace(sql,
            @"(?:(?<!\w)N(?='))?(--[^\n]*|'(?:[^']|'')*')|@(\w+)|\bINT\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+PRIMARY\s+KEY|\bDELETE\s+(?!FROM\b)",
            m => m.Groups[1].Success ? m.Groups[1].Value
                : m.Groups[2].Success ? "@" + m.Groups[2].Value.ToLowerInvariant()
                : m.Value.StartsWith("INT", StringComparison.OrdinalIgnoreCase) ? "INTEGER PRIMARY KEY AUTOINCREMENT"
                : "DELETE FROM ",
            RegexOptions.IgnoreCase);
    }
}
