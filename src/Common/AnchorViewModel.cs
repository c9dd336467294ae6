/*
 * Supplies the anchor picker with data: it downloads the anchor list, builds a flat per-anchor
 * list for search, groups anchors by category for display, and filters them by name on request.
 * The constructor starts the asynchronous load and then wires SearchAnchorDatasCommand to
 * SearchAnchor. Until the load replaces them, AnchorTpyesDatas holds identical "loading"
 * placeholder categories. SearchAnchor reads AnchorDatas, fills SearchAnchorDatas, and sets the
 * two visibility strings to switch the view between the category list and the search results.
 */
using Newtonsoft.Json;
using ralrinia.Api;
using ralrinia.Models;
using ralrinia.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using Microsoft.Expression.Drawing.Core;

namespace ralrinia.Common
{
    public class AnchorViewModel : ViewModelBase
    {
        /// <summary>
        /// 搜 索主播显隐
        /// </summary>
        public string ShowSearchAnchorDatasResult
        {
            get { return showSearchAnchorDatasResult; }
            // Change notification is raised on every assignment, even when the value does not
            // change. This code only assigns "Visible" or "Collapsed".
            set
            {
                showSearchAnchorDatasResult = value;
                onPropertyChanged(nameof(ShowSearchAnchorDatasResult));
            }
        }

        /// <summary>
        /// 显示 列表页显隐
        /// </summary>
        public string ShowAnchorDatasResult
        {
            get { return showAnchorDatasResult; }
            set { showAnchorDatasResult = value; onPropertyChanged(nameof(ShowAnchorDatasResult)); }
        }

        /// <summary>
        /// 搜索 主播列表接口
        /// </summary>
        public RelayCommandBase SearchAnchorDatasCommand { get; set; }

        /// <summary>
        /// The search results start hidden and the category list starts shown; SearchAnchor swaps
        /// these two values and also switches them back.
        /// </summary>
        private string showSearchAnchorDatasResult = "Collapsed";

        private string showAnchorDatasResult = "Visible";

        /// <summary>
        /// 主播 类别列表
        /// </summary>
        /// <value>The anchor tpyes datas.</value>
        public ObservableCollection<AnchorTpyeModel> AnchorTpyesDatas { get; set; } = new ObservableCollection<AnchorTpyeModel>() { 
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0"),
            new AnchorTpyeModel("1","数据加载中...","1","1",new ObservableCollection<DubbingAnchorModel>(){
            new DubbingAnchorModel("tx_101018","智靖","1","https://cdn.voicestudio.example/audio/voicepersion/tx_101018_i.mp3","大家好，我是你们的录音主播智靖。大家都说我的低音很好听，很有磁性。喜欢我声音的朋友，快来试一试吧。",null,null,"1","1,10,12","zh","数据加载中...","https://cdn.voicestudio.example/app/anchor_icon1/man_153.png",null,"0",null,false,"0","0")},"0")
        };

        /// <summary>
        /// 方便进行主播列表的搜索
        /// </summary>
        /// <value>The search anchor datas.</value>
        public ObservableCollection<DubbingAnchorModel> SearchAnchorDatas { get; set; } = new ObservableCollection<DubbingAnchorModel>();

        /// <summary>
        /// 最初主播列表数据
        /// </summary>
        public ObservableCollection<DubbingAnchorModel> AnchorDatas = new ObservableCollection<DubbingAnchorModel>();

        /// <summary>
        /// initAnchoDatas is async void, so the constructor continues once the first request is
        /// awaited. The command is therefore ready before any data arrives, and a search made
        /// before the load fills AnchorDatas finds no matches.
        /// </summary>
        public AnchorViewModel()
        {
            initAnchoDatas();
            SearchAnchorDatasCommand = new RelayCommandBase();
            // Searching is always allowed, including while the load is still running.
            SearchAnchorDatasCommand.DoCanExcute = new Func<object, bool>((o) => { return true; });
            SearchAnchorDatasCommand.DoExcute = new Action<object>(SearchAnchor);
        }

        /// <summary>
        /// 初始化 主播试听数据
        /// </summary>
        private async void initAnchoDatas()
        {
            // A failed request or an unexpected reply stops the load here and leaves the loading
            // placeholders in place, instead of escaping this async void method and ending the program.
            try
            {
                // Holds one model for each pair of anchor and category. An anchor listed under two
                // types appears twice here but only once in AnchorDatas.
                var dubbingAnchorModels = new Collection<DubbingAnchorModel>();
                var data = await RequestApi.getAnchorDatas(null);
                // The reply must hold an "anchors" array of objects, each with an "anchor" and a
                // "sample" entry. A missing key or a value of another shape throws, and the catch
                // below ends the load.
                foreach (JObject item in (JArray)data["anchors"])
                {
                    var anchor = item["anchor"];
                    var sample = item["sample"];
                    // This copy has an empty type and no samples. It is the flat per-anchor record
                    // that SearchAnchor filters and that is saved to settings below.
                    var dubbingModel = new DubbingAnchorModel(anchor["id"].ToString(), anchor["name"].ToString(), anchor["vaild"].ToString(), anchor["url"].ToString(),
                        anchor["desc"].ToString(),anchor["country"].ToString(),anchor["price"].ToString(),anchor["gender"].ToString(),"",
                        anchor["lg"].ToString(),anchor["character"].ToString(),anchor["icon"].ToString(), anchor["tag"].ToString(),anchor["issvip"].ToString(),null,false,"0","0");
                    AnchorDatas.Add(dubbingModel);
                    // type is a comma-separated list. For example, "1,9" splits into "1" and "9",
                    // which produces two category entries for the same anchor.
                    var types = anchor["type"].ToString().Split(',');
                    foreach (var type in types)
                    {
                        ObservableCollection<DubbingAnchorSampleModel> anchorSampleModels = null;
                        // Only category "9" gets the mood samples. For every other type the sample
                        // list stays null, and the same anchor's samples are not attached there.
                        if ("9" == type)
                        {
                            anchorSampleModels = new ObservableCollection<DubbingAnchorSampleModel>();
                            foreach (var sampleItem in sample)
                            {
                                // The image path is built from the sample's style. For example, a
                                // style of "calm" gives "../Assets/Images/Mood/calm.png". Each
                                // sample also carries its anchor's id, name and icon.
                                var anchorSampleModel = new DubbingAnchorSampleModel(sampleItem["degree"].ToString(),sampleItem["desc"].ToString(),sampleItem["name"].ToString(),
                                    sampleItem["style"].ToString(),sampleItem["url"].ToString(),anchor["id"].ToString(), anchor["name"].ToString(), anchor["icon"].ToString(), "../Assets/Images/Mood/" + sampleItem["style"].ToString() + ".png");
                                anchorSampleModels.Add(anchorSampleModel);
                            }
                        }
                        var anchorDataModel = new DubbingAnchorModel(anchor["id"].ToString(), anchor["name"].ToString(), anchor["vaild"].ToString(), anchor["url"].ToString(),
                         anchor["desc"].ToString(), anchor["country"].ToString(), anchor["price"].ToString(), anchor["gender"].ToString(), type,
                         anchor["lg"].ToString(), anchor["character"].ToString(), anchor["icon"].ToString(), anchor["tag"].ToString(), anchor["issvip"].ToString(), anchorSampleModels,false,"0","0");
                        dubbingAnchorModels.Add(anchorDataModel);

                    }
               
                }
                // The flat list is stored as JSON under "AnchorDatas" before the category request
                // is made, so it is saved even if that second request fails.
                UserInfo.UpdateSettingString("AnchorDatas", JsonConvert.SerializeObject(AnchorDatas));
                // Enumerable.GroupBy is deferred. The grouping is built again each time
                // FirstOrDefault below enumerates it, which happens once per category item.
                var groupedData = dubbingAnchorModels.GroupBy(item => item.type);
                var msg = await RequestApi.getAnchorType(null);
                // The placeholders are removed only after both requests have returned. A failure
                // before this point leaves them showing, while a failure inside the loop below
                // leaves a partly filled list.
                AnchorTpyesDatas.Clear();
                foreach (JObject item in (JArray)msg["items"])
                {
                    // Categories are matched to anchor groups by comparing type strings exactly. A
                    // category with no anchors gets an empty collection, not null.
                    var anchorsOfType = groupedData.FirstOrDefault(g => g.Key == item["type"].ToString());
                    var remark = "0";
                    // remark is "1" only for category "9", the one whose anchors carry mood
                    // samples, and "0" for all others.
                    if (item["type"].ToString() == "9")
                    {
                        remark = "1";
                    }
                    var anchorTpyeModel = new AnchorTpyeModel(item["id"].ToString(), item["name"].ToString(), item["type"].ToString(), item["tag"].ToString(),
                        new ObservableCollection<DubbingAnchorModel>(anchorsOfType != null ? anchorsOfType.ToList() : new List<DubbingAnchorModel>()), remark);
                    AnchorTpyesDatas.Add(anchorTpyeModel);
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 搜 索主播
        /// </summary>
        /// <param name="o">The o.</param>
        private void SearchAnchor(object o)
        {
            // An empty query only restores the category list. SearchAnchorDatas is not cleared
            // here, so the previous results stay in it until the next non-empty search.
            if ("" == o.ToString())
            {
                ShowSearchAnchorDatasResult = "Collapsed";
                ShowAnchorDatasResult = "Visible";
                return;
            }
            SearchAnchorDatas.Clear();
            // The match is string.Contains, which is an ordinal, case-sensitive substring test on
            // name. For example, "智" matches "智靖". Only AnchorDatas is searched, so each anchor
            // appears at most once in the results.
            var data = AnchorDatas.Where(a => a.name.Contains(o.ToString())).ToList();
            SearchAnchorDatas.AddRange(data);
            // The results panel is shown even when nothing matched, in which case it shows an
            // empty list.
            ShowSearchAnchorDatasResult = "Visible";
            ShowAnchorDatasResult = "Collapsed";
   
        }
    }
}
