/*
 * Holds a sequence of notes with a duration and a frequency, loads it from XML or from a packed
 * binary stream, and renders it to a mono 16-bit 44100 Hz WAV. WriteWav turns each note into sine
 * samples and appends them to one shared list in order. It then hands the whole array to
 * WavWriter, which writes a PCM RIFF header followed by the raw sample bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using System.Runtime.InteropServices;

namespace LorroRex.Urwigo.Sound
{
    public class MusicNote
    {
        public string Tone
        {
            get;
            set;
        }

        public int Frequency
        {
            get;
            set;
        }

        public int Duration
        {
            get;
            set;
        }
    }

    public class MusicSheet
    {
        public string Title
        {
            get;
            set;
        }

        public MusicSheet()
        { }

        /// <summary>
        /// The getter-only list is filled in place by XmlSerializer, and each note appears as a
        /// repeated Note element with no wrapper element.
        /// </summary>
        [XmlElement("Note")]
        public List<MusicNote> Notes
        {
            get
            {
                return m_notes;
            }
        }

        static void GenerateFrequency(int sampleRate, List<short> samples, int duration, int frequency)
        {
            // The long cast keeps the product from overflowing: 60000 ms × 44100 is about 2.6
            // billion, which is above int's maximum. For 250 ms at 44100 Hz, n = 11025 samples.
            long n = (((long)duration) * sampleRate) / 1000L;

            for (long i = 0; i < n; i++)
            {
                // i restarts at zero for every note, so each note's wave starts at phase zero.
                double x = ((double)i) / sampleRate;
                double y = Math.Sin(x * Math.PI * 2.0 * frequency);
                // A frequency of 0 gives sin(0) = 0 for every sample, which is silence that lasts
                // the full duration.
                samples.Add((short)(y * short.MaxValue));
            }
        }

        /// <summary>
        /// Built once and shared by every call to Load.
        /// </summary>
        static XmlSerializer m_serializer = new XmlSerializer(typeof(MusicSheet));

        public static MusicSheet Load(Stream stream)
        {
            return (MusicSheet)m_serializer.Deserialize(stream);
        }

        public static MusicSheet LoadBinary(Stream stream)
        {
            var sheet = new MusicSheet();

            var reader = new BinaryReader(stream);

            try
            {
                while (true)
                {
                    // Each record is three little-endian 16-bit words: a flag, a frequency and a
                    // duration.
                    bool rest = reader.ReadUInt16() == 0;
                    int frequency = reader.ReadUInt16();
                    int duration = reader.ReadUInt16();

                    if (rest)
                    {
                        sheet.Notes.Add(new MusicNote() { Duration = duration, Frequency = frequency });
                    }
                    else
                    {
                        sheet.Notes.Add(new MusicNote() { Duration = duration, Frequency = 0 });
                    }
                }
            }
            catch (EndOfStreamException)
            {
            }
            return sheet;
        }

        public void WriteWav(Stream stream)
        {
            WavWriter writer = new WavWriter();
            // 16 bits matches the 2-byte short samples, which is the size check WavWriter.Write
            // demands.
            writer.BitsPerSample = 16;
            writer.Channels = 1;
            writer.SampleRate = 44100;

            var samples = new List<short>();
            foreach (var n in Notes)
            {
                GenerateFrequency(writer.SampleRate, samples, n.Duration, n.Frequency);
            }
            writer.Write(stream, samples.ToArray());
        }

        List<MusicNote> m_notes = new List<MusicNote>();
    }




    public class WavWriter
    {
        public int Channels { get; set; }
        public int SampleRate { get; set; }
        public int BitsPerSample { get; set; }
       

        public unsafe void Write(Stream stream, Array samples)
        {
            // The element size of the array must equal BitsPerSample in bits, for example 2 bytes
            // × 8 = 16 for short.
            int elementSize = Marshal.SizeOf(samples.GetType().GetElementType());
            if (elementSize * 8 != this.BitsPerSample)
            {
                throw new ArgumentException("invalid size of sample");
            }

            // ASCII encoding makes each char in the chunk tags one byte.
            var bw = new BinaryWriter(stream, Encoding.ASCII);
            bw.Write(new char[] { 'R', 'I', 'F', 'F' });
            // The RIFF size is 36 header bytes plus the data bytes, so 11025 mono 16-bit samples
            // give 36 + 22050 = 22086.
            bw.Write((uint)(36 + (BitsPerSample * Channels * samples.Length) / 8));
            bw.Write(new char[] { 'W', 'A', 'V', 'E' });
            bw.Write(new char[] { 'f', 'm', 't', ' ' });
            // The fmt chunk is 16 bytes long, and format code 1 means uncompressed PCM.
            bw.Write((uint)16);
            bw.Write((ushort)1);
            bw.Write((ushort)(Channels));
            bw.Write(SampleRate);
            // Byte rate: 44100 × 1 × 16 / 8 = 88200 bytes per second.
            bw.Write((uint)(SampleRate * Channels * BitsPerSample / 8));
            // Block align is the number of bytes in one frame across all channels, here 2.
            bw.Write((ushort)(Channels * BitsPerSample / 8));
            bw.Write((ushort)(BitsPerSample));
            bw.Write(new char[] { 'd', 'a', 't', 'a' });
            bw.Write((uint)(BitsPerSample * Channels * samples.Length / 8));
            bw.Flush();

            // Pinning keeps the array from moving while raw bytes are read through the pointer,
            // and the finally block releases the pin even if a write throws.
            GCHandle h = GCHandle.Alloc(samples, GCHandleType.Pinned);
            try
            {
                byte* ptr = (byte*)h.AddrOfPinnedObject();

                // The bytes are copied in the array's in-memory order, which gives WAV's
                // little-endian layout on little-endian hardware.
                int size = elementSize * samples.Length;
                while (size > 0)
                {
                    bw.Write(*ptr);
                    size--;
                    ptr++;
                }
            }
            finally
            {
                h.Free();
            }
        }
    }
}
