/*
 * Tests small utilities on their own: the delivery order and high-priority signalling of
 * ThreadedQueue, the header check of the CSV reader, and how Resources.Localize spells out flags
 * values and falls back to invariant texts. The culture tests change the thread's UI culture and
 * restore it in finally, so later tests on the same thread keep their language.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Xunit;

namespace TORLAFEN.Tests
{
    public class UtilsTests
    {
        [Fact]
        public void ThreadedQueueDeliversInOrderAndSignalsHighPriorityItems()
        {
            var seen = new List<int>();
            var all = new ManualResetEvent(false);
            // The callback runs on the queue's own thread, so seen is locked. The event all is set
            // once 101 items have arrived: the 100 ordinary ones and the high-priority one.
            var queue = new ThreadedQueue<int>(i => { lock (seen) { seen.Add(i); if (seen.Count == 101) all.Set(); } }, () => true, "test");
            queue.Start();
            for (int i = 0; i < 100; i++)
                queue.Enqueue(i);
            var handle = new ManualResetEvent(false);
            queue.EnqueueHighPriority(-1, handle);

            // The handle given with the high-priority item must be signalled within 5 s.
            Assert.True(handle.WaitOne(5000));
            Assert.True(all.WaitOne(5000));
            queue.Stop();
            // The item -1 may arrive anywhere, so only the non-negative items are compared. They
            // must arrive as 0 to 99 in order.
            Assert.Equal(Enumerable.Range(0, 100), seen.Where(i => i >= 0));
        }

        [Fact]
        public void AFileWithoutAHeaderLineFailsTheFormatCheck()
        {
            // The reader maps only the Symbol column, so the Qty column in the first file is
            // extra.
            var reader = new TORLAFEN.CSV.Reader<List<string>>(new[] { new TORLAFEN.CSV.ImportResolver<List<string>>("Symbol", (row, value) => row.Add(value)) });
            string file = System.IO.Path.GetTempFileName();
            try
            {
                System.IO.File.WriteAllText(file, "Symbol,Qty\r\nES,1\r\n");
                Assert.True(reader.VerifyFileFormat(file));
                // An empty file has no header line, so the format check fails.
                System.IO.File.WriteAllText(file, "");
                Assert.False(reader.VerifyFileFormat(file));
            }
            finally
            {
                System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// A flags value no member names, as a Turbo Order row's missing parts (Side and Quantity) in its
        /// Status, is spelled out by its set flags only, without the zero member (None), in an English UI.
        /// </summary>
        [Fact]
        public void AnUnnamedFlagsCombinationIsShownByItsFlagsOnly()
        {
            var culture = Thread.CurrentThread.CurrentUICulture;
            // en-US fixes the language of the spelled-out flag names.
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            try
            {
                Assert.Equal("Side, Quantity", TORLAFEN.UI.Resources.Localize(TORLAFEN.API.OrderParts.Side | TORLAFEN.API.OrderParts.Quantity));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        /// <summary>
        /// A UI language that a resource manager has no texts of its own for shows the manager's invariant
        /// texts.
        /// </summary>
        [Fact]
        public void ALanguageWithoutItsOwnTextsShowsTheInvariantOnes()
        {
            // A fixed folder under the temp path. The resource file in it is rewritten on each
            // run.
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "invariant-texts");
            System.IO.Directory.CreateDirectory(folder);
            // The file name carries no culture, so for the base name Test.Strings it holds the
            // invariant texts.
            using (var writer = new System.Resources.ResourceWriter(System.IO.Path.Combine(folder, "Test.Strings.resources")))
                writer.AddResource("[Invariant text test]", "The invariant text");
            var culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("fr-FR");
            try
            {
                // fr-FR has no file of its own in the folder, so the lookup falls back to the
                // invariant file. The key is written in square brackets while Localize gets the
                // bare text, so the lookup succeeds only if Localize adds the brackets.
                TORLAFEN.UI.Resources.AddResourceManager(System.Resources.ResourceManager.CreateFileBasedResourceManager("Test.Strings", folder, null), null);
                Assert.Equal("The invariant text", TORLAFEN.UI.Resources.Localize("Invariant text test"));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
