using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace WaveSim
{
    /// <summary>
    /// Reads the cues of a .srt subtitle file: a number, a line such as
    /// 00:00:01,000 --> 00:00:04,000, the text lines and a blank line.
    /// </summary>
    class ReadSrc
    {
        private List<TimeSpan> starts = new List<TimeSpan>();
        private List<TimeSpan> ends = new List<TimeSpan>();
        private List<string> texts = new List<string>();

        public void setFilePath(string path)
        {
            starts.Clear();
            ends.Clear();
            texts.Clear();
            string[] lines = File.ReadAllLines(path, Encoding.UTF8);
            for (int i = 0; i < lines.Length; i++)
            {
                int arrow = lines[i].IndexOf("-->");
                if (arrow < 0)
                    continue;
                starts.Add(parseTime(lines[i].Substring(0, arrow)));
                ends.Add(parseTime(lines[i].Substring(arrow + 3)));
                // The cue's text runs up to the next blank line.
                List<string> text = new List<string>();
                while (i + 1 < lines.Length && lines[i + 1].Trim() != "")
                {
                    i++;
                    text.Add(lines[i]);
                }
                texts.Add(string.Join("\n", text));
            }
        }

        /// <summary>
        /// Returns the text of the cue shown at the position, or "" between cues.
        /// </summary>
        public string GetSubTitle(TimeSpan position)
        {
            for (int i = 0; i < texts.Count; i++)
            {
                if (starts[i] <= position && position < ends[i])
                    return texts[i];
            }
            return "";
        }

        private static TimeSpan parseTime(string time)
        {
            return TimeSpan.ParseExact(time.Trim(), @"hh\:mm\:ss\,fff", CultureInfo.InvariantCulture);
        }
    }
}
