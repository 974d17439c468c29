// Plays the engine's part for the update screen: the Resources prefabs "UIDownLoaing" (the children
// UIDownLoaingComponent looks up by name) and "UILoading", which UIComponent.Create and
// UILoadingFactory instantiate when the start raises "LoadingBegin".
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void RegisterPrefabs()
        {
            Resources.Register("UIDownLoaing", Engine.Prefab("UIDownLoaing", root =>
            {
                Transform confirm = Make("ComfirmContent", root.transform).transform;
                Label("DescriptionTxt", confirm, "", 0, 100);
                MakeButton("ComfirmBtn", confirm, null, "更新", -100);
                MakeButton("CancleBtn", confirm, null, "取消", 100);
                Transform downloading = Make("DownlodingContent", root.transform, active: false).transform;
                Label("ProgressTxt", downloading, "0%", 0, 50);
                Label("SpeedTxt", downloading, "0b/s", 0, -50);
            }));
            Resources.Register("UILoading", Engine.Prefab("UILoading", root => Label("Text", root.transform, "加载中...")));
        }
    }
}
