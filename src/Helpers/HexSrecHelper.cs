/*
 * Turns a set of worksheet cells into a personality file and reads one back. WriteCells joins the
 * cells into a UTF-8 byte image, and ToIntelHex or ToSrec cut it into records of up to 16 bytes,
 * each with a checksum. ReadCells picks the decoder from the first character of the first
 * non-blank line. FromIntelHex or FromSrec then fill a sparse address map, ToImage flattens that
 * map, and the text is split back into cells. Both encoders start at address 0, and the class
 * keeps no state between calls.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SOLDAZO.TORDALOR.TELRETOR.TARSConfig.Helpers
{
    /// <summary>
    /// Reads and writes personality files. The configuration is a set of worksheet cells, kept as
    /// UTF-8 lines "CELL=VALUE" in one memory image from address 0, and written as Intel HEX or
    /// Motorola S-records.
    /// </summary>
    public static class HexSrecHelper
    {
        /// <summary>
        /// Data bytes per data record in both formats; the last record holds the remainder, so a
        /// 40-byte image gives records of 16, 16 and 8 bytes.
        /// </summary>
        private const int BytesPerRecord = 16;

        /// <summary>
        /// ReadCells splits the text at every '\n' and each line at its first '=', so a key holds
        /// no '=' and a value no '\n' if it is to read back unchanged.
        /// </summary>
        public static void WriteCells(string path, IEnumerable<KeyValuePair<string, string>> cells, bool isSrec)
        {
            // Each cell ends in '\n'; cells A1=5 and B2=x give the 10 bytes of "A1=5\nB2=x\n".
            byte[] image = Encoding.UTF8.GetBytes(string.Concat(cells.Select(c => c.Key + "=" + c.Value + "\n")));
            // The file is overwritten, one record per line.
            File.WriteAllLines(path, isSrec ? ToSrec(image) : ToIntelHex(image));
        }

        /// <summary>
        /// Throws InvalidDataException for a file that is neither format, a malformed record or a
        /// wrong checksum.
        /// </summary>
        public static Dictionary<string, string> ReadCells(string path)
        {
            // Blank lines are dropped and the rest trimmed, so lines[0][0] below is the record
            // mark; an empty or all-blank file reaches the exception.
            string[] lines = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).Select(l => l.Trim()).ToArray();
            byte[] image;
            if (lines.Length > 0 && lines[0][0] == ':')
            {
                image = FromIntelHex(lines);
            }
            else if (lines.Length > 0 && lines[0][0] == 'S')
            {
                image = FromSrec(lines);
            }
            else
            {
                throw new InvalidDataException("Not an Intel HEX or S-record file: " + path);
            }

            // A later line for the same cell replaces the earlier value.
            Dictionary<string, string> cells = new Dictionary<string, string>();
            foreach (string line in Encoding.UTF8.GetString(image).Split('\n'))
            {
                int separator = line.IndexOf('=');
                // separator > 0 requires a non-empty key, so "=x", lines with no '=' and the empty
                // piece after the final '\n' are skipped; the value keeps everything after the
                // first '=', so "K=a=b" gives K -> "a=b".
                if (separator > 0)
                {
                    cells[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }
            return cells;
        }

        private static List<string> ToIntelHex(byte[] image)
        {
            List<string> records = new List<string>();
            for (int address = 0; address < image.Length; address += BytesPerRecord)
            {
                // A record carries only 16 address bits, so at each 64 KiB boundary a type-4
                // record comes first; at 0x10000 its data is 00 01. Below 0x10000 the upper bits
                // are 0 and no such record is needed.
                if (address > 0 && address % 0x10000 == 0)
                {
                    // Extended linear address: the upper 16 bits of the addresses that follow.
                    records.Add(IntelRecord(0, 4, new[] { (byte)(address >> 24), (byte)(address >> 16) }));
                }
                // Only the low 16 bits of the address go in the record; Take yields fewer than 16
                // bytes at the tail.
                records.Add(IntelRecord(address & 0xFFFF, 0, image.Skip(address).Take(BytesPerRecord).ToArray()));
            }
            // The type-1 end record works out as :00000001FF and stops the reader.
            records.Add(IntelRecord(0, 1, new byte[0]));
            return records;
        }

        private static string IntelRecord(int address, byte type, byte[] data)
        {
            // Byte order is data length, address high byte, address low byte, type, then data.
            byte[] record = new[] { (byte)data.Length, (byte)(address >> 8), (byte)address, type }.Concat(data).ToArray();
            // The checksum is the two's complement of the byte sum, so all bytes with it add to 0
            // modulo 256; a sum of 0x01 gives 0xFF.
            return ":" + ToHex(record) + ToHex(new[] { (byte)(-record.Sum(b => b)) });
        }

        private static byte[] FromIntelHex(string[] lines)
        {
            // Keys are kept sorted so ToImage can size the image from the last one; a byte given
            // twice keeps the later value.
            SortedDictionary<long, byte> memory = new SortedDictionary<long, byte>();
            // Base added to each data address, set by type-2 and type-4 records and 0 until then.
            long upper = 0;
            foreach (string line in lines)
            {
                byte[] record = line[0] == ':' ? FromHex(line.Substring(1)) : null;
                // A record is length, two address bytes, type, data and checksum, so it has the
                // data length plus 5 bytes.
                if (record == null || record.Length < 5 || record.Length != record[0] + 5)
                {
                    throw new InvalidDataException("Malformed Intel HEX record: " + line);
                }
                if ((byte)record.Sum(b => b) != 0)
                {
                    throw new InvalidDataException("Wrong checksum: " + line);
                }

                int address = (record[1] << 8) | record[2];
                byte[] data = record.Skip(4).Take(record[0]).ToArray();
                switch (record[3])
                {
                    case 0:
                        for (int i = 0; i < data.Length; i++)
                        {
                            memory[upper + address + i] = data[i];
                        }
                        break;
                    case 1:
                        // The end record returns at once; any lines after it are not read.
                        return ToImage(memory);
                    case 2:
                        // Extended segment address: data 12 34 gives a base of 0x1234 × 16 =
                        // 0x12340.
                        upper = ((data[0] << 8) | data[1]) * 16L;
                        break;
                    case 4:
                        // Extended linear address: data 00 01 gives a base of 0x10000.
                        upper = (long)((data[0] << 8) | data[1]) << 16;
                        break;
                    // Start-address records put nothing into the image.
                    case 3:
                    case 5:
                        break;
                    default:
                        throw new InvalidDataException("Unknown Intel HEX record type: " + line);
                }
            }
            // Reached only when the lines hold no type-1 record.
            throw new InvalidDataException("Intel HEX file without end record.");
        }

        /// <summary>
        /// Takes the smallest address size that holds the image: S1 with S9, S2 with S8, or S3
        /// with S7.
        /// </summary>
        private static List<string> ToSrec(byte[] image)
        {
            // 70,000 bytes exceeds 0x10000 but not 0x1000000, so it takes 3 address bytes.
            int addressLength = image.Length <= 0x10000 ? 2 : image.Length <= 0x1000000 ? 3 : 4;
            // S0 header with a 2-byte zero address and no data.
            List<string> records = new List<string> { SrecRecord('0', 2, 0, new byte[0]) };
            for (int address = 0; address < image.Length; address += BytesPerRecord)
            {
                // The type digit is the address length minus 1: 2 gives S1, 3 gives S2 and 4 gives
                // S3.
                records.Add(SrecRecord((char)('0' + addressLength - 1), addressLength, address, image.Skip(address).Take(BytesPerRecord).ToArray()));
            }
            // The end type is 11 minus the address length: 2 gives S9, 3 gives S8 and 4 gives S7,
            // with start address 0.
            records.Add(SrecRecord((char)('0' + 11 - addressLength), addressLength, 0, new byte[0]));
            return records;
        }

        private static string SrecRecord(char type, int addressLength, int address, byte[] data)
        {
            // On a little-endian platform such as x86 or x64 the low bytes come first, so taking
            // addressLength of them and reversing gives big-endian; 0x1234 with 2 bytes gives 12
            // 34.
            byte[] addressBytes = BitConverter.GetBytes(address).Take(addressLength).Reverse().ToArray();
            // The count covers the address, the data and the checksum, hence the + 1.
            byte[] record = new[] { (byte)(addressLength + data.Length + 1) }.Concat(addressBytes).Concat(data).ToArray();
            // The checksum is the one's complement of the low byte of the sum, so all bytes with
            // it add to 0xFF.
            return "S" + type + ToHex(record) + ToHex(new[] { (byte)~record.Sum(b => b) });
        }

        private static byte[] FromSrec(string[] lines)
        {
            SortedDictionary<long, byte> memory = new SortedDictionary<long, byte>();
            foreach (string line in lines)
            {
                // Substring(2) drops 'S' and the type digit, leaving count, address, data and
                // checksum in hex.
                byte[] record = line.Length >= 4 && line[0] == 'S' ? FromHex(line.Substring(2)) : null;
                // The count byte must equal the number of bytes after it.
                if (record == null || record.Length < 3 || record.Length != record[0] + 1)
                {
                    throw new InvalidDataException("Malformed S-record: " + line);
                }
                if ((byte)record.Sum(b => b) != 0xFF)
                {
                    throw new InvalidDataException("Wrong checksum: " + line);
                }

                int addressLength;
                switch (line[1])
                {
                    case '0':
                    case '5':
                    case '6':
                        // S0 headers and S5/S6 count records carry no data.
                        continue;
                    case '1':
                    case '2':
                    case '3':
                        // S1, S2 and S3 use 2, 3 and 4 address bytes.
                        addressLength = line[1] - '0' + 1;
                        break;
                    case '7':
                    case '8':
                    case '9':
                        // S7, S8 and S9 end the file; any lines after them are not read.
                        return ToImage(memory);
                    default:
                        throw new InvalidDataException("Unknown S-record type: " + line);
                }

                // Address bytes are big-endian: 00 12 34 in an S2 record gives 0x1234.
                long address = record.Skip(1).Take(addressLength).Aggregate(0L, (a, b) => (a << 8) | b);
                // Data runs from after the address up to, but not including, the checksum byte.
                for (int i = 1 + addressLength; i < record.Length - 1; i++)
                {
                    memory[address++] = record[i];
                }
            }
            throw new InvalidDataException("S-record file without end record.");
        }

        /// <summary>
        /// Bytes that no record holds read as 0xFF, as in erased memory.
        /// </summary>
        private static byte[] ToImage(SortedDictionary<long, byte> memory)
        {
            // The image runs from address 0 to the highest byte given, so data starting higher
            // leaves 0xFF before it; an empty map gives an empty image.
            byte[] image = Enumerable.Repeat((byte)0xFF, memory.Count == 0 ? 0 : (int)memory.Keys.Last() + 1).ToArray();
            foreach (KeyValuePair<long, byte> item in memory)
            {
                image[item.Key] = item.Value;
            }
            return image;
        }

        private static string ToHex(byte[] bytes)
        {
            return string.Concat(bytes.Select(b => b.ToString("X2")));
        }

        private static byte[] FromHex(string text)
        {
            // Odd lengths and non-hex pairs return null, which both readers report as a malformed
            // record.
            if (text.Length % 2 != 0)
            {
                return null;
            }
            byte[] bytes = new byte[text.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                if (!byte.TryParse(text.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out bytes[i]))
                {
                    return null;
                }
            }
            return bytes;
        }
    }
}
