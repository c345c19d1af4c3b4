/*
 * Writes a two-cue subtitle file and checks which text ReadSrc returns at chosen play positions.
 */
using System;
using System.IO;
using Xunit;

namespace WaveSim
{
    public class ReadSrcTests
    {
        [Fact]
        public void GivesTheCueTextAtThePlayPosition()
        {
            string srt = Path.Combine(Directory.CreateTempSubdirectory().FullName, "en-us.srt");
            File.WriteAllText(srt, "1\n00:00:01,000 --> 00:00:04,000\nHello\n\n2\n00:00:05,500 --> 00:00:08,000\nFirst line\nSecond line\n\n");
            ReadSrc playSrt = new ReadSrc();
            playSrt.setFilePath(srt);

            Assert.Equal("Hello", playSrt.GetSubTitle(TimeSpan.FromSeconds(2)));
            // Six seconds falls in the 5.5 to 8 s cue, whose two lines come back joined by a
            // newline.
            Assert.Equal("First line\nSecond line", playSrt.GetSubTitle(TimeSpan.FromSeconds(6)));
            // 4.5 s lies in the gap after the first cue ends.
            Assert.Equal("", playSrt.GetSubTitle(TimeSpan.FromSeconds(4.5)));
            Assert.Equal("", new ReadSrc().GetSubTitle(TimeSpan.FromSeconds(2)));
        }
    }
}
