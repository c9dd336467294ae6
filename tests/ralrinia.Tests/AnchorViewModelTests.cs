/*
 * Tests the anchor view model against a running server. One test waits for the served categories,
 * then checks their contents, the copy kept in the settings, and search by name. The other points
 * the data URL at a failing path and checks that the load throws nothing onto the UI context. Both
 * tests are in the "server" collection, so xUnit never runs them in parallel with other tests in
 * that collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using ralrinia;
using ralrinia.Common;
using ralrinia.Utils;
using Xunit;

namespace ralrinia.Tests
{
    [Collection("server")]
    public class AnchorViewModelTests
    {
        [Fact]
        public async Task LoadsServedCategoriesThenSearchesByName()
        {
            var viewModel = new AnchorViewModel();
            // Polls up to 100 times at 100 ms, about ten seconds in all, until five categories
            // exist and none still shows the placeholder name. If this times out, the assertions
            // below report it.
            for (int i = 0; i < 100 && (viewModel.AnchorTpyesDatas.Count != 5 || viewModel.AnchorTpyesDatas.Any(t => t.name == "数据加载中...")); i++)
            {
                await Task.Delay(100);
            }

            var types = viewModel.AnchorTpyesDatas.ToDictionary(t => t.type);
            // Checks the order of AnchorTpyesDatas as it stands, not the types sorted.
            Assert.Equal(new[] { "1", "10", "12", "9", "20" }, viewModel.AnchorTpyesDatas.Select(t => t.type));
            Assert.Contains(types["1"].anchors, a => a.name == "智远" && a.type == "1");
            Assert.Contains(types["10"].anchors, a => a.name == "智远" && a.type == "10");
            Assert.Equal("1", types["9"].remark);
            Assert.Equal("0", types["12"].remark);
            Assert.Equal(new[] { "开心", "悲伤" }, types["9"].anchors.Single().samples.Select(s => s.name));
            Assert.Null(types["12"].anchors.Single(a => a.name == "晴儿").samples);
            Assert.Empty(types["20"].anchors);
            // The load is expected to leave the anchors in the settings under AnchorDatas, as a
            // JSON array.
            Assert.Equal(new[] { "智远", "晓雅", "晴儿" }, JArray.Parse(UserInfo.GetSettingString("AnchorDatas")).Select(a => (string)a["name"]));

            // "晴" matches only 晴儿 and switches which result list is visible; an empty query
            // switches back.
            viewModel.SearchAnchorDatasCommand.Execute("晴");
            Assert.Equal("晴儿", viewModel.SearchAnchorDatas.Single().name);
            Assert.Equal("Visible", viewModel.ShowSearchAnchorDatasResult);
            Assert.Equal("Collapsed", viewModel.ShowAnchorDatasResult);

            viewModel.SearchAnchorDatasCommand.Execute("");
            Assert.Equal("Collapsed", viewModel.ShowSearchAnchorDatasResult);
            Assert.Equal("Visible", viewModel.ShowAnchorDatasResult);
        }

        [Fact]
        public async Task FailedLoadKeepsThePlaceholdersAndThrowsNothingToTheUiThread()
        {
            string served = APP.BaseUrl_mainData;
            var uiThread = new RecordingContext();
            SynchronizationContext previous = SynchronizationContext.Current;
            // The server answers 404 with no body under this path, as a failing backend would.
            APP.BaseUrl_mainData = served + "/missing";
            // Set before the view model is built, so awaits begun on this thread resume through
            // Post on this context.
            SynchronizationContext.SetSynchronizationContext(uiThread);
            try
            {
                var viewModel = new AnchorViewModel();
                // Waits at most ten seconds for OperationCompleted; otherwise WaitAsync throws
                // TimeoutException.
                await uiThread.LoadEnded.Task.WaitAsync(TimeSpan.FromSeconds(10));
                Assert.Empty(uiThread.Thrown);
                Assert.All(viewModel.AnchorTpyesDatas, t => Assert.Equal("数据加载中...", t.name));
            }
            finally
            {
                // Restored in finally, so a failed assertion leaves no fake context or changed URL
                // behind for later tests.
                SynchronizationContext.SetSynchronizationContext(previous);
                APP.BaseUrl_mainData = served;
            }
        }

        /// <summary>
        /// Stands for the UI thread: runs what is posted to it and keeps what that throws, as an
        /// async void method's exception is posted to the context it started on.
        /// </summary>
        private class RecordingContext : SynchronizationContext
        {
            public readonly List<Exception> Thrown = new List<Exception>();

            public readonly TaskCompletionSource<bool> LoadEnded = new TaskCompletionSource<bool>();

            /// <summary>
            /// Runs the callback inline on the posting thread and records what it throws instead of
            /// rethrowing, so the test can inspect it.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                try
                {
                    d(state);
                }
                catch (Exception e)
                {
                    Thrown.Add(e);
                }
            }

            /// <summary>
            /// TrySetResult is used because the first completion settles the task and any later one
            /// must not throw.
            /// </summary>
            public override void OperationCompleted()
            {
                LoadEnded.TrySetResult(true);
            }
        }
    }
}
