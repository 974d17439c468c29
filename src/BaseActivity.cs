/*
 * Chains UI panels so they appear one after another: each UIItme adds itself to a UQueue when
 * constructed, UQueue.Show dequeues and loads the next item, and an empty queue raises the static
 * OnFinish callback. A loaded item shows its panel through UIManager and hooks the panel's
 * CloseButton-tagged buttons to DestroyMe, which calls Show again on the same queue, so closing
 * one panel opens the next. AddFinishCallback stores the callback and starts the chain. OnFinish
 * is static, so the last stored callback is shared by every queue.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

// 每个Activity自带一个队列
// 通过队列来管理界面

public class BaseActivity : BaseUI
{
    // 可重写OnFinish
    // UIItme的Load()结束调用
    protected delegate void FinishCallback();
    protected static event FinishCallback OnFinish;

    public class UQueue :  Queue<UIItme>
    {
        public void Show()
        {
            if (Count > 0)
            {
                // Dequeuing before Load means an item that calls back into Show, by being skipped
                // or closed, gets the next item rather than itself.
                Dequeue().Load();
            }
            else if (OnFinish != null)
            {
                OnFinish();
            }
        }
    }

    public class UIItme
    {
        private string name;
        private GameObject uiItem;
        private bool data;

        /// <summary>
        /// 隐藏UI后回调方法
        /// </summary>
        private Action activityShowAD;

        private UQueue uQueue = new UQueue();

        // 初始化时加入队列
        public UIItme(string name, UQueue _uQueue, bool data = true, Action activityShowAD = null)
        {
            this.name = name;
            this.data = data;
            this.activityShowAD = activityShowAD;

            // The item enqueues itself into the caller's queue and keeps that queue so its closing
            // can advance it; the queue made by the field initializer is replaced here.
            _uQueue.Enqueue(this);
            uQueue = _uQueue;
        }

        public void Load()
        {
            // A false data flag skips this panel and moves straight to the next item, which can
            // recurse through several skipped items in a row.
            if (!data)
            {
                uQueue.Show();
                return;
            }

            // 显示UI
            UIManager.Instance.ShowUI(name);

            if(activityShowAD != null)
            {
                activityShowAD();
                // Cleared after use, so the callback runs only on this item's first load.
                activityShowAD = null;
            }

            // 查找按钮
            GameObject gameObject = UIManager.allUiDict[name].gameObject;

            // 添加关闭回调
            if (!shoedObjets.Contains(gameObject))
            {
                // Includes inactive buttons; the scan happens only while the panel is not yet in
                // the static shoedObjets list.
                Button[] btns = gameObject.GetComponentsInChildren<Button>(true);
                FindButton(btns);
            }

            void FindButton(Button[] buttons)
            {
                foreach (var btn in buttons)
                {
                    if (btn.CompareTag("CloseButton"))
                    {
                        btn.onClick.AddListener(DestroyMe);
                        // The panel is recorded only when a tagged button is found, so a panel
                        // without one is scanned again on every load.
                        shoedObjets.Add(gameObject);
                    }
                }
            }
        }

        // 回调方法

        public void DestroyMe()
        {
            // Advances the queue this item was enqueued in.
            uQueue.Show();
        }
    }

    static List<GameObject> shoedObjets = new List<GameObject>();

    protected UQueue uIItmes = new UQueue();

    protected void AddFinishCallback(UQueue _uIItmes,FinishCallback onFinish)
    {
        // The callback is stored before Show because an empty queue fires OnFinish at once inside
        // Show.
        OnFinish = onFinish;
        _uIItmes.Show();
    }
}
