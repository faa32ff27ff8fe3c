// Stands in for Microsoft SQL Server (Express) for this project's own tests and runs: the server
// side of Windows authentication, as far as the client needs it to finish its login. The client's
// NTLM negotiate gets a challenge; its answer is not checked (the login is the administrator).
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace SqlServerStandIn
{
    static class Ntlm
    {
        static readonly byte[] Signature = Encoding.ASCII.GetBytes("NTLMSSP\0");
        static readonly byte[] NtlmOid = { 0x2B, 0x06, 0x01, 0x04, 0x01, 0x82, 0x37, 0x02, 0x02, 0x0A };

        /// <summary>Offset of the NTLM message in a token (0 when raw), -1 when there is none.</summary>
        public static int Find(byte[] token)
        {
            for (int i = 0; i + Signature.Length <= token.Length; i++)
                if (token.AsSpan(i, Signature.Length).SequenceEqual(Signature))
                    return i;
            return -1;
        }

        /// <summary>NTLM CHALLENGE_MESSAGE answering a NEGOTIATE_MESSAGE with the given flags.</summary>
        public static byte[] Challenge(uint clientFlags)
        {
            // UNICODE | REQUEST_TARGET | NTLM | ALWAYS_SIGN | TARGET_TYPE_DOMAIN | TARGET_INFO, plus what the client asked of
            // SIGN, SEAL, EXTENDED_SESSIONSECURITY, VERSION, 128, KEY_EXCH, 56
            uint flags = 0x00000001 | 0x00000004 | 0x00000200 | 0x00008000 | 0x00010000 | 0x00800000;
            flags |= clientFlags & (0x10 | 0x20 | 0x00080000 | 0x02000000 | 0x20000000 | 0x40000000 | 0x80000000);
            byte[] target = Encoding.Unicode.GetBytes("WORKGROUP");
            var info = new MemoryStream();
            void Av(ushort id, byte[] v) { info.Write(BitConverter.GetBytes(id)); info.Write(BitConverter.GetBytes((ushort)v.Length)); info.Write(v); }
            Av(2, target);
            Av(1, Encoding.Unicode.GetBytes("SQLSTANDIN"));
            Av(4, Encoding.Unicode.GetBytes("workgroup"));
            Av(3, Encoding.Unicode.GetBytes("sqlstandin"));
            Av(7, BitConverter.GetBytes(DateTime.UtcNow.ToFileTimeUtc()));
            Av(0, new byte[0]);
            byte[] ti = info.ToArray();

            var m = new MemoryStream();
            m.Write(Signature);
            m.Write(BitConverter.GetBytes(2));
            SecBuf(m, target.Length, 56);
            m.Write(BitConverter.GetBytes(flags));
            m.Write(RandomNumberGenerator.GetBytes(8));
            m.Write(new byte[8]);
            SecBuf(m, ti.Length, 56 + target.Length);
            m.Write(new byte[] { 10, 0, 0x61, 0x4A, 0, 0, 0, 15 }); // version 10.0.19041, NTLM revision 15
            m.Write(target);
            m.Write(ti);
            return m.ToArray();
        }

        static void SecBuf(Stream m, int len, int offset)
        {
            m.Write(BitConverter.GetBytes((ushort)len));
            m.Write(BitConverter.GetBytes((ushort)len));
            m.Write(BitConverter.GetBytes(offset));
        }

        /// <summary>SPNEGO NegTokenResp: accept-incomplete, mechanism NTLMSSP, the challenge as response token.</summary>
        public static byte[] SpnegoResponse(byte[] challenge)
        {
            return Der(0xA1, Der(0x30,
                Der(0xA0, Der(0x0A, new byte[] { 1 })),
                Der(0xA1, Der(0x06, NtlmOid)),
                Der(0xA2, Der(0x04, challenge))));
        }

        static byte[] Der(byte tag, params byte[][] parts)
        {
            byte[] content = parts.SelectMany(p => p).ToArray();
            var m = new MemoryStream();
            m.WriteByte(tag);
            int n = content.Length;
            if (n < 0x80) m.WriteByte((byte)n);
            else if (n < 0x100) { m.WriteByte(0x81); m.WriteByte((byte)n); }
            else { m.WriteByte(0x82); m.WriteByte((byte)(n >> 8)); m.WriteByte((byte)n); }
            m.Write(content);
            return m.ToArray();
        }
    }
}
