/*
 * When the LoadingBegin event fires, this creates the loading UI and then the download-prompt UI.
 */
namespace ETModel
{
    [Event("LoadingBegin")]
    public class LoadingBeginEvent_CreateLoadingUI : AEvent
    {
        public override void Run()
        {
            UILoadingFactory.Create();
            Game.Scene.GetComponent<UIComponent>().Create(typeof(UIDownLoaingComponent), "UIDownLoaing", false);
        }
    }
}
