// Stand-in for the Windows Script Host shell object (COM, not present here): CreateShortcut reads
// the target path of an existing .lnk file from its Shell Link data (the LinkInfo local base path).
using System;
using System.IO;
using System.Text;

namespace IWshRuntimeLibrary
{
    public class WshShell
    {
        private const int HeaderSize = 0x4C;
        private const uint HasLinkTargetIdList = 0x1;
        private const uint HasLinkInfo = 0x2;
        private const uint VolumeIdAndLocalBasePath = 0x1;

        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink, ReadTargetPath(pathLink));
        }

        private static string ReadTargetPath(string pathLink)
        {
            if (!File.Exists(pathLink))
                return "";

            byte[] data = File.ReadAllBytes(pathLink);
            if (data.Length < HeaderSize || BitConverter.ToUInt32(data, 0) != HeaderSize)
                return "";

            uint linkFlags = BitConverter.ToUInt32(data, 0x14);
            int position = HeaderSize;
            if ((linkFlags & HasLinkTargetIdList) != 0)
                position += 2 + BitConverter.ToUInt16(data, position);
            // Only a target stored as a LinkInfo local base path is read, and a link whose target
            // exists only as an ID list or a network path gives an empty TargetPath here, where
            // the Windows Script Host shell resolves those too.
            if ((linkFlags & HasLinkInfo) == 0)
                return "";

            uint linkInfoFlags = BitConverter.ToUInt32(data, position + 8);
            if ((linkInfoFlags & VolumeIdAndLocalBasePath) == 0)
                return "";

            string basePath = ReadNullTerminated(data, position + (int)BitConverter.ToUInt32(data, position + 16));
            string suffix = ReadNullTerminated(data, position + (int)BitConverter.ToUInt32(data, position + 24));
            return basePath + suffix;
        }

        private static string ReadNullTerminated(byte[] data, int start)
        {
            int end = start;
            while (end < data.Length && data[end] != 0)
                end++;
            return Encoding.Default.GetString(data, start, end - start);
        }

        private class WshShortcut : IWshShortcut
        {
            public WshShortcut(string fullName, string targetPath)
            {
                FullName = fullName;
                TargetPath = targetPath;
            }

            public string FullName { get; private set; }

            public string TargetPath { get; set; }
        }
    }
}
