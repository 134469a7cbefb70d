using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TORLAFEN.CSV;
using Xunit;

namespace TORLAFEN.Tests
{
    public class UtilsTests
    {
        class Row
        {
            public string Name;
            public string Note;
        }

        [Fact]
        public void CsvRoundTripKeepsQuotesAndSeparators()
        {
            var rows = new[] { new Row { Name = "a,b", Note = "say \"hi\"" }, new Row { Name = "plain", Note = "" } };
            var writer = new Writer<Row>(new[] { new ExportResolver<Row>("Name", r => r.Name), new ExportResolver<Row>("Note", r => r.Note) });
            var text = new StringWriter();
            writer.Write(text, rows);

            var reader = new Reader<Row>(new[] { new ImportResolver<Row>("Name", (r, v) => r.Name = v), new ImportResolver<Row>("Note", (r, v) => r.Note = v) });
            var back = reader.Read(new StringReader(text.ToString())).ToList();

            Assert.Equal(2, back.Count);
            Assert.Equal("a,b", back[0].Name);
            Assert.Equal("say \"hi\"", back[0].Note);
            Assert.Equal("plain", back[1].Name);
        }

        [Fact]
        public void CsvRowShorterThanHeaderIsRejected()
        {
            var reader = new Reader<Row>(new[] { new ImportResolver<Row>("Name", (r, v) => r.Name = v) });

            Assert.Throws<System.Exception>(() => reader.Read(new[] { "Name,Note,More", "x,y,z", "y,z" }, new[] { "Name", "Note", "More" }, 1).ToList());
        }

        [Fact]
        public void ThreadedQueueDeliversInOrderAndSignalsHighPriorityItems()
        {
            var seen = new List<int>();
            var all = new ManualResetEvent(false);
            var queue = new ThreadedQueue<int>(i => { lock (seen) { seen.Add(i); if (seen.Count == 101) all.Set(); } }, () => true, "test");
            queue.Start();
            for (int i = 0; i < 100; i++)
                queue.Enqueue(i);
            var handle = new ManualResetEvent(false);
            queue.EnqueueHighPriority(-1, handle);

            Assert.True(handle.WaitOne(5000));
            Assert.True(all.WaitOne(5000));
            queue.Stop();
            Assert.Equal(Enumerable.Range(0, 100), seen.Where(i => i >= 0));
        }
    }
}
