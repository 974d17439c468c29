using System;
using UnityEngine;
using UnityEngine.UI;

namespace ETModel
{
    [ObjectSystem]
    public class UIDownLoaingComponentAwakeSystem : AwakeSystem<UIDownLoaingComponent>
    {
        public override void Awake(UIDownLoaingComponent self)
        {
            self.ComfirmContent = self.GetParent<UI>().GameObject.Get<GameObject>("ComfirmContent");
            self.DownlodingContent = self.GetParent<UI>().GameObject.Get<GameObject>("DownlodingContent");
            self.ProgressTxt = self.GetParent<UI>().GameObject.Get<GameObject>("ProgressTxt").GetComponent<Text>();
            self.SpeedTxt = self.GetParent<UI>().GameObject.Get<GameObject>("SpeedTxt").GetComponent<Text>();
            self.ComfirmBtn = self.GetParent<UI>().GameObject.Get<GameObject>("ComfirmBtn").GetComponent<Button>();
            self.CancleBtn = self.GetParent<UI>().GameObject.Get<GameObject>("CancleBtn").GetComponent<Button>();

            self.CancleBtn.onClick.Add(self.CancleDownload);
            self.ComfirmBtn.onClick.Add(self.Download);

            self.DescriptionTxt = self.GetParent<UI>().GameObject.Get<GameObject>("DescriptionTxt")
                .GetComponent<Text>();
            self.DescriptionTxt.text = self.ComfirmWords.Replace("{temp}",
                XUtilTool.ConvertMemoryUnitToString(Game.Scene.GetComponent<BundleDownloaderComponent>().TotalSize));

            self.ComfirmContent.SetActive(true);
            self.DownlodingContent.SetActive(false);
        }
    }

    public static class UIDownLoaingComponentSystem
    {
        public static async ETVoid StartAsync(this UIDownLoaingComponent self)
        {
            TimerComponent timerComponent = Game.Scene.GetComponent<TimerComponent>();
            long instanceId = self.InstanceId;
            while (true)
            {
                await timerComponent.WaitAsync(1000);
                if (self.InstanceId != instanceId)
                {
                    return;
                }
                BundleDownloaderComponent bundleDownloaderComponent = Game.Scene.GetComponent<BundleDownloaderComponent>();
                if (bundleDownloaderComponent == null)
                {
                    continue;
                }

                self.ProgressTxt.text = $"{bundleDownloaderComponent.Progress}%";
                self.SpeedTxt.text = XUtilTool.ConvertMemoryUnitToString((long)bundleDownloaderComponent.Speed) + "/s";
            }
        }
    }

    public class UIDownLoaingComponent : Component
    {
        public GameObject ComfirmContent;

        public GameObject DownlodingContent;

        public Text ProgressTxt;

        public Text SpeedTxt;

        public Button ComfirmBtn;
        public Button CancleBtn;

        public Text DescriptionTxt;

        public string ComfirmWords = "发现版本更新，更新大小约为{temp},是否更新？";

        public void CancleDownload()
        {
#if UNITY_EDITOR
            Debug.Break();
#endif
            Application.Quit();
        }

        public void Download()
        {
            ComfirmContent.SetActive(false);
            DownlodingContent.SetActive(true);

            Game.Scene.GetComponent<BundleDownloaderComponent>().DownloadAsync().Coroutine();
            UIDownLoaingComponentSystem.StartAsync(this).Coroutine();
        }
    }
}
