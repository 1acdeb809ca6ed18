// Stand-in for the external J1939 bootloader program (J1939-Bootloader-PCAN.exe and
// J1939-Bootloader-VectorCAN.exe) and for the TARS unit behind it on the CAN bus. It answers the
// calls that the configurator makes through cmd.exe, in the lines that it reads. The unit's memory
// is the file TARSMemory.hex beside this program; it does not exist until the first write.
using System;
using System.IO;
using System.Linq;

namespace J1939Bootloader
{
    public static class Program
    {
        private const string UnitAddress = "128";
        private const string UnitBaudRate = "250";

        public static int Main(string[] args)
        {
            string memory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TARSMemory.hex");
            if (args.Length == 1 && args[0] == "-ab")
            {
                Console.WriteLine("TARS unit found at address=" + UnitAddress);
                Console.WriteLine("CAN BaudRate=" + UnitBaudRate);
                return 0;
            }

            string baudRate = Option(args, "-b");
            string address = Option(args, "-A");
            if (baudRate != UnitBaudRate || address != UnitAddress)
            {
                Console.WriteLine("Failed: no unit answers at address " + address + " and " + baudRate + " kbit/s");
                return 1;
            }

            int read = Array.IndexOf(args, "-r");
            int write = Array.IndexOf(args, "-w");
            try
            {
                if (read >= 0 && read + 1 < args.Length)
                {
                    // An empty unit leaves the file as it is.
                    if (File.Exists(memory))
                    {
                        File.Copy(memory, args[read + 1], true);
                    }
                    Console.WriteLine("Reading memory into " + args[read + 1] + ": done");
                }
                else if (write >= 0 && write + 1 < args.Length)
                {
                    File.Copy(args[write + 1], memory, true);
                    Console.WriteLine("Writing " + args[write + 1] + " into memory: done");
                }
                else if (args.Contains("-I"))
                {
                    Console.WriteLine("AppRev: TARS IMU Personality File 2.1.0;");
                    Console.WriteLine("Barcode: TARS-0001");
                    Console.WriteLine("BootRev: 1.0.0");
                }
                else
                {
                    Console.WriteLine("Failed: unknown command");
                    return 1;
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                Console.WriteLine("Failed: " + ex.Message);
                return 1;
            }
            return 0;
        }

        private static string Option(string[] args, string prefix)
        {
            string arg = args.FirstOrDefault(a => a.StartsWith(prefix, StringComparison.Ordinal) && a.Length > prefix.Length);
            return arg == null ? null : arg.Substring(prefix.Length);
        }
    }
}
