/*
 * Manages the game's pop-up windows on three stacked canvas layers (bottom, middle, top). It also
 * handles the main screen, a dimming shadow for each layer, an input-blocking transparent shadow,
 * and coin and item fly-in effects. A window is instantiated on its first request from the prefab
 * path and layer in its UiLayerConfig row, then kept in a pool keyed by name and moved between a
 * layer root and that layer's pool root unless it is destroyed on close. Each layer shows at most
 * one window; opening onto a busy layer closes the current window and opens the new one after the
 * close duration. The shadows and flights use counters that keep shared canvases enabled until the
 * last user releases them, and listeners are told when a window opens, closes, and when no layer
 * holds a window.
 */
using System;
using System.Collections.Generic;
using ThirdParty.Debug;
using DG.Tweening;
using Framework.Tools;
using Framework.Timer;
using SQLite3TableDataTmp;
using WordTown.Manager;
using WordTown.UI;
using UnityEngine;
using UnityEngine.Events;
using WordTown.ResourcesAPI;

namespace WordTown.UIController
{
    /// <summary>
    /// Awake looks up the children BottomLayer, MiddleLayer, TopLayer, MainUI and ShadowLayer by
    /// name on the object this component sits on, so renaming any of them breaks startup.
    /// </summary>
    public class UiController : MonoSingleton<UiController>
    {
        /// <summary>
        /// UI names the code opens, equal to UiLayerConfig's Name.
        /// </summary>
        public static class CommonUiName
        {
            public const string ExtraWord = "ExtraWord";
            public const string GameReward = "GameReward";
            public const string OutOfWord = "OutOfWord";
            public const string SlotMachine = "SlotMachine";
            public const string SwapGuide = "SwapGuide";
            public const string GuideStep3 = "GuideStep3";
        }

        /// <summary>
        /// UI 层数.
        /// </summary>
        private const int LAYER_COUNT_I = 3;

        private Transform trans;                // 本类 Trans, 为了优化性能
        private Transform mainUiRoot;           // Main UI root
        
        /// <summary>
        /// Indices 0, 1 and 2 mean bottom, middle and top in every per-layer array below.
        /// UiLayerConfig.Layer is used directly as that index, so it must be 0 to 2.
        /// </summary>
        private Transform[] uiRoot;             // UI root
        private Transform[] uiPoolRoot;         // UI pool root
        private Canvas[] uiCanvas;              // UI canvas
        /// <summary>
        /// Holds the window currently shown on each layer, or null. It is set when the open action
        /// runs, not when OpenUI is called, so during a delayed open it still holds the previous
        /// window.
        /// </summary>
        private UiPoolItem[] openingUI;
        // Ui Layer ===============================================
        private int[] uiLayer;                  // UI Layer
        // Ui Shadow ==============================================
        private RectTransform[] shadowRectTrans;// UI Shadow
        /// <summary>
        /// Per-layer count of shown windows that asked for the dimming shadow; the shadow is
        /// visible while the count is not zero.
        /// </summary>
        private int[] shadowCount;              // Number of show shadow
        /// <summary>
        /// True while the layer's shadow is parented under the layer root; it changes only when
        /// shadowCount crosses zero.
        /// </summary>
        private bool[] shadowState;             // Show shadow
        private Canvas uiMainCanvas;
        private Canvas uiShadowCanvas;
        private Dictionary<string, UiPoolItem> uiPool; // UI 缓冲池. 关闭的 UI, 只隐藏, 不销毁, 存于 uiPool 中, 再次使用, 直接使用 uiPool 中的 UI.
        /// <summary>
        /// World position of the main screen's gold icon, captured once in Start, so later moves of
        /// the icon are not followed by coin flights.
        /// </summary>
        private Vector3 goldAnchor;             // 指标金币图标.
        /// <summary>
        /// While a close tween runs on a layer, OpenUI skips closing that layer's window a second
        /// time.
        /// </summary>
        private readonly bool[] isUiAnimPlaying = new bool[LAYER_COUNT_I]; // 各层 UI动画播放中.
        /// <summary>
        /// Shared by FlyGold and FlyProp. The top layer canvas is turned off only when this returns
        /// to zero and the top layer has no window.
        /// </summary>
        private int flyingCount;                // 飞行中的金币和道具.

        private UnityAction<string, UiBase> onUiOpened; // UI 打开事件.
        private UnityAction<string, UiBase> onUiClosed; // UI 关闭事件.
        private UnityAction onAllUiClosed;              // 所有 UI 关闭事件.

        // UI 打开前, 关闭后.
        private readonly Vector3 shrunkScale = new Vector3(0.1f, 0.1f, 0.1f);
        // UI 打开后.
        private readonly Vector3 fullScale = new Vector3(1.0f, 1.0f, 1.0f);

        /// <summary>
        /// Also used as the delay before a new window opens on an occupied layer, so the old
        /// window's shrink and the wait before the new entrance last the same time.
        /// </summary>
        private readonly float openDuration = 0.5f;      // 打开动画时长. 单位:秒

        private readonly float closeDuration = 0.3f;      // 关闭动画时长. 单位:秒

        /// <summary>
        /// Duration of both the coin and the item flights, and of the item's shrink to 0.4 scale.
        /// </summary>
        private readonly float animTime = 0.8f;      // 获取动画时长. 单位:秒
        
        // 透明阴影 (用于 UI 打开和关闭动画播放过程中, 降低用户操作).
        private int transparentShadowCount;
        /// <summary>
        /// Tracks whether the ShadowLayer canvas is enabled, so it is toggled only when
        /// transparentShadowCount crosses zero.
        /// </summary>
        private bool transparentShadowState;

        /// <summary>
        /// Handlers are combined with +=, so registering the same handler twice makes it run twice,
        /// and each unregister removes one copy.
        /// </summary>
        public void RegisterUiOpenedEvent(UnityAction<string, UiBase> InUnityAction)
        {
            onUiOpened += InUnityAction;
        }

        public void UnRegisterUiOpenedEvent(UnityAction<string, UiBase> InUnityAction)
        {
            onUiOpened -= InUnityAction;
        }

        /// <summary>
        /// Fires after the window's own OpenUI has run. For animated windows that is when the grow
        /// tween completes, not when OpenUI returns.
        /// </summary>
        private void UiOpenedTrigger(string InUiName, UiBase InUiBase)
        {
            if (null != onUiOpened)
                onUiOpened(InUiName, InUiBase);
        }

        public void RegisterUiClosedEvent(UnityAction<string, UiBase> InUnityAction)
        {
            onUiClosed += InUnityAction;
        }

        public void UnRegisterUiClosedEvent(UnityAction<string, UiBase> InUnityAction)
        {
            onUiClosed -= InUnityAction;
        }

        /// <summary>
        /// Fires after the window's CloseUI and before the all-closed check, by which point the
        /// layer slot has already been cleared.
        /// </summary>
        private void UiClosedTrigger(string InUiName, UiBase InUiBase)
        {
            if (null != onUiClosed)
                onUiClosed(InUiName, InUiBase);
        }

        public void RegisterAllUiClosed(UnityAction InUnityAction)
        {
            this.onAllUiClosed += InUnityAction;
        }

        public void UnRegisterAllUiClosedEvent(UnityAction InUnityAction)
        {
            this.onAllUiClosed -= InUnityAction;
        }

        /// <summary>
        /// Raised from CloseUI when, after a window has left its layer, no layer holds a window.
        /// </summary>
        private void AllUiClosedTrigger()
        {
            if (null != onAllUiClosed)
                onAllUiClosed();
        }

        protected override void Awake()
        {
            base.Awake();

            this.trans = transform;

            // This array order fixes layer indices 0, 1 and 2 as bottom, middle and top. A missing
            // child makes the .transform access throw and stops Awake.
            uiRoot = new Transform[LAYER_COUNT_I] { trans.Find("BottomLayer").transform, trans.Find("MiddleLayer").transform, trans.Find("TopLayer").transform };
            uiPoolRoot = new Transform[LAYER_COUNT_I] { uiRoot[0].Find("PoolRoot"), uiRoot[1].Find("PoolRoot"), uiRoot[2].Find("PoolRoot") };
            uiCanvas = new Canvas[LAYER_COUNT_I] { uiRoot[0].GetComponent<Canvas>(), uiRoot[1].GetComponent<Canvas>(), uiRoot[2].GetComponent<Canvas>() };
            uiLayer = new int[LAYER_COUNT_I] { LayerMask.NameToLayer("BottomLayer"), LayerMask.NameToLayer("MiddleLayer"), LayerMask.NameToLayer("TopLayer") };
            // Each layer's shadow starts under its pool root and is moved under the layer root
            // only while it is shown.
            shadowRectTrans = new RectTransform[LAYER_COUNT_I] { uiPoolRoot[0].Find("Shadow").GetComponent<RectTransform>(), uiPoolRoot[1].Find("Shadow").GetComponent<RectTransform>(), uiPoolRoot[2].Find("Shadow").GetComponent<RectTransform>() };
            shadowCount = new int[LAYER_COUNT_I] { 0, 0, 0 };
            shadowState = new bool[LAYER_COUNT_I] { false, false, false };
            openingUI = new UiPoolItem[LAYER_COUNT_I];
            
            mainUiRoot = trans.Find("MainUI");
            uiMainCanvas = mainUiRoot.GetComponent<Canvas>();
            uiShadowCanvas = trans.Find("ShadowLayer").GetComponent<Canvas>();
            // The capacity is only an initial size; the pool grows as more window names are
            // opened.
            uiPool = new Dictionary<string, UiPoolItem>(15);
        }

        private void Start()
        {
            // FlyGold passes this to DOMove, which takes a world-space target.
            this.goldAnchor = trans.Find("MainUI/Gold/GoldIcon").position;
        }

        /// <summary>
        /// Close all ui.
        /// </summary>
        public void CloseAllUI()
        {
            // Each layer's current window goes through CloseUI. Animated windows finish later, so
            // they may still be on screen when this returns.
            for (int i = 0; i < LAYER_COUNT_I; i++)
            {
                if (null != openingUI[i])
                {
                    this.CloseUI(openingUI[i].UiName);
                }
            }
        }

        /// <summary>
        /// 打开界面.
        /// </summary>
        /// <param name="InUiName">界面预制名</param>
        public UiBase OpenUI(string InUiName)
        {
            UiPoolItem poolItem;

            // Blocks input for the whole open. It is released once the window's OpenUI has run,
            // either at once or at the end of the grow tween.
            SetTransparentShadowActive(true);

            Log.Info("[UI Controller]    Open ui " + InUiName);

            // The first request for a name reads its config row, instantiates the prefab under
            // that layer's pool root and caches it. Later requests reuse the cached item.
            if (!uiPool.TryGetValue(InUiName, out poolItem))
            {
                UiLayerConfig uiLayerConfig = DataManager.Instance.ConfigSQLite3Operate.SelectTByKeyValue<UiLayerConfig>("Name", InUiName);

                // uiLayerConfig.Layer indexes the three-element arrays, so a value outside 0 to 2
                // throws here.
                poolItem = new UiPoolItem(InUiName, uiLayerConfig, uiPoolRoot[uiLayerConfig.Layer], uiLayer[uiLayerConfig.Layer]);
                poolItem.BaseController.InitUI();
                // A pooled window waits at shrunkScale (0.1) so the open tween can grow it to
                // fullScale (1.0); the close tween shrinks it back to 0.1, so a window reused
                // from the pool starts small again.
                poolItem.UiTrans.localScale = this.shrunkScale;
                uiPool.Add(InUiName, poolItem);
            }

            if (null == poolItem)
            {
                Log.Error("Not find ui layer config named " + InUiName);

                return null;
            }

            if (null == poolItem.UiTrans)
            {
                Log.Error("Cannot load prefabs named " + InUiName + " under directory " + poolItem.UiLayerCfg.Path);

                return null;
            }

            var layer = poolItem.UiLayerCfg.Layer;

            // Built as a closure so the same steps can run at once or after the previous window's
            // close delay; it captures poolItem and layer from this call.
            Action openAction = () =>
            {
                // 关闭主界面
                if (poolItem.UiLayerCfg.IsCloseMainUI)
                    uiMainCanvas.enabled = false;

                // 显示背景遮罩
                if (poolItem.UiLayerCfg.IsShowShadow)
                    SetLayoutShadowActive(true, layer);

                // WillOpenUI runs before the window is reparented and scaled in, and OpenUI runs
                // after, so window code can rely on that order.
                poolItem.BaseController.WillOpenUI();

                uiCanvas[layer].enabled = true;
                // Recorded before any tween starts, so a CloseUI during the grow tween already
                // treats this window as the open one.
                openingUI[layer] = poolItem;

                if (poolItem.UiLayerCfg.IsPlayAnim)
                {
                    poolItem.UiTrans.SetCusParent(uiRoot[layer], false, false, true);
                    // Grows from 0.1 to 1 over 0.5 s with OutBack easing. The window's OpenUI, the
                    // opened event and the input release all wait for the tween to complete.
                    poolItem.UiTrans.DOScale(this.fullScale, openDuration).OnComplete(() =>
                    {
                        poolItem.BaseController.OpenUI();

                        UiOpenedTrigger(InUiName, poolItem.BaseController);

                        SetTransparentShadowActive(false);
                    }).SetEase(Ease.OutBack);
                }
                else
                {
                    poolItem.UiTrans.SetCusParent(uiRoot[layer], false, false, false);
                    poolItem.BaseController.OpenUI();

                    UiOpenedTrigger(InUiName, poolItem.BaseController);

                    SetTransparentShadowActive(false);
                }
            };

            // Example: opening B while A shows on the same layer closes A (a 0.3 s shrink if A
            // animates) and hands B's open action to a timer set to 0.3 s. If A is already
            // shrinking, only the timer is set up.
            if (null == openingUI[layer])
            {
                openAction();
            }
            else
            {
                // A current window that is already closing is not closed again; openAction still runs
                // after the delay.
                if (!isUiAnimPlaying[layer])
                {
                    CloseUI(openingUI[layer].UiName);
                }
                // The timer is given closeDuration whether or not the old window animated.
                new TimerTrigger(closeDuration, openAction, this).Run();
            }

            // Returned at once even when the open is delayed, so a caller may get the controller
            // before its WillOpenUI and OpenUI have run.
            return poolItem.BaseController;
        }

        /// <summary>
        /// 关闭界面.
        /// </summary>
        /// <param name="InUiName">界面预制名</param>
        /// <param name="InCyclic">界面关闭后是否循环使用, 若不循环使用, 应该销毁之.</param>
        public void CloseUI(string InUiName, bool InCyclic = true)
        {
            UiPoolItem poolItem;

            Log.Info("Close UI " + InUiName);

            // Names never opened, or already destroyed with InCyclic false, are ignored.
            if (uiPool.TryGetValue(InUiName, out poolItem))
            {
                int layer = poolItem.UiLayerCfg.Layer;
                // Only the window currently recorded for its layer is closed; a pooled window that
                // is not current on its layer is left alone.
                if (null != this.openingUI[layer] && InUiName == this.openingUI[layer].UiLayerCfg.Name)
                {
                    if (poolItem.UiLayerCfg.IsPlayAnim)
                    {
                        // Input stays blocked until the shrink completes; the matching release is
                        // at the end of the completion callback.
                        SetTransparentShadowActive(true);

                        // 播放 UI 动画时, 每层每次只允许 1 个 UI 的动画
                        isUiAnimPlaying[layer] = true;
                        // Shrinks to 0.1 over 0.3 s, which leaves a pooled window at the scale the
                        // open tween grows from.
                        poolItem.UiTrans.DOScale(shrunkScale, closeDuration).OnComplete(() =>
                        {
                            isUiAnimPlaying[layer] = false;

                            // A window opened onto this layer meanwhile keeps the layer.
                            if (this.openingUI[layer] == poolItem)
                                uiCanvas[layer].enabled = false;

                            // InCyclic false destroys the instance and drops it from the pool, so
                            // the next OpenUI of this name instantiates a fresh copy from the
                            // config.
                            if (InCyclic)
                                poolItem.UiTrans.SetCusParent(uiPoolRoot[layer], false, false, true);
                            else
                            {
                                UnityEngine.Object.Destroy(poolItem.UiGameObj);

                                uiPool.Remove(InUiName);
                            }

                            // 关闭背景遮罩
                            if (poolItem.UiLayerCfg.IsShowShadow)
                                SetLayoutShadowActive(false, layer);

                            // 显示主界面
                            if (poolItem.UiLayerCfg.IsCloseMainUI)
                                uiMainCanvas.enabled = true;

                            // Cleared only if the slot still holds this window, because a delayed
                            // open may already have put another window there.
                            if (this.openingUI[layer] == poolItem)
                                this.openingUI[layer] = null;
                            // Runs after Destroy was requested; Unity destroys objects at the end
                            // of the frame, so the component is still reachable here.
                            poolItem.BaseController.CloseUI();

                            UiClosedTrigger(InUiName, poolItem.BaseController);

                            bool isAllUiClosed = true;
                            // Checks all three layers; the all-closed event fires only when none
                            // of them holds a window.
                            for (int i = 0; i < LAYER_COUNT_I; ++i)
                            {
                                if (null != openingUI[i])
                                {
                                    isAllUiClosed = false;
                                    break;
                                }
                            }

                            if (isAllUiClosed)
                            {
                                AllUiClosedTrigger();
                            }

                            SetTransparentShadowActive(false);
                        }).SetEase(Ease.Linear);
                    }
                    else
                    {
                        // Without animation the whole close happens inside this call, and the
                        // transparent shadow is not touched.
                        uiCanvas[layer].enabled = false;

                        if (InCyclic)
                            poolItem.UiTrans.SetCusParent(uiPoolRoot[layer], false, false, false);
                        else
                        {
                            UnityEngine.Object.Destroy(poolItem.UiGameObj);

                            uiPool.Remove(InUiName);
                        }

                        // 关闭背景遮罩
                        if (poolItem.UiLayerCfg.IsShowShadow)
                            SetLayoutShadowActive(false, layer);

                        // 显示主界面
                        if (poolItem.UiLayerCfg.IsCloseMainUI)
                            uiMainCanvas.enabled = true;

                        this.openingUI[layer] = null;
                        poolItem.BaseController.CloseUI();

                        UiClosedTrigger(InUiName, poolItem.BaseController);

                        bool isAllUiClosed = true;
                        for (int i = 0; i < LAYER_COUNT_I; ++i)
                        {
                            if (null != openingUI[i])
                            {
                                isAllUiClosed = false;
                                break;
                            }
                        }

                        if (isAllUiClosed)
                        {
                            AllUiClosedTrigger();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 置 阴影 显示状态.
        /// </summary>
        private void SetLayoutShadowActive(bool InActive, int InLayer = 2)
        {
            // Reference counted. With two windows requesting the shadow, the count goes 1, 2 and
            // the shadow is shown once; closing both takes it 2, 1, 0 and hides it only at 0.
            this.shadowCount[InLayer] += InActive ? 1 : -1;

            if (0 == this.shadowCount[InLayer])
            {
                if (this.shadowState[InLayer])
                {
                    // Parking the shadow back under the pool root hides it. The layer canvas is
                    // turned off only if no window is recorded on it.
                    this.shadowRectTrans[InLayer].SetCusParent(uiPoolRoot[InLayer], false, false, false);
                    if (null == openingUI[InLayer])
                        this.uiCanvas[InLayer].enabled = false;

                    this.shadowState[InLayer] = false;
                }
            }
            else
            {
                if (!this.shadowState[InLayer])
                {
                    // Stretches the shadow over the whole layer root: anchors span 0 to 1 and zero
                    // offsets remove any margin.
                    this.shadowRectTrans[InLayer].SetCusParent(uiRoot[InLayer], false, false, false);
                    shadowRectTrans[InLayer].anchorMin = Vector2.zero;
                    shadowRectTrans[InLayer].anchorMax = Vector2.one;
                    shadowRectTrans[InLayer].offsetMin = Vector2.zero;
                    shadowRectTrans[InLayer].offsetMax = Vector2.zero;

                    // Turns the layer canvas on so the shadow shows even before a window is
                    // recorded, as in OpenUI, where this runs before openingUI is set.
                    if (null == openingUI[InLayer])
                        this.uiCanvas[InLayer].enabled = true;

                    this.shadowState[InLayer] = true;
                }
            }
        }

        /// <summary>
        /// 置 透明阴影 显示状态.
        /// </summary>
        public void SetTransparentShadowActive(bool InActive)
        {
            // Counts the same way as the layout shadow, but for the single ShadowLayer canvas. An
            // open overlapping an animated close gives 1, 2, then 1, 0, and the canvas turns off
            // only at 0. Every true must be paired with a false.
            transparentShadowCount += InActive ? 1 : -1;

            if (0 == transparentShadowCount)
            {
                if (transparentShadowState)
                {
                    uiShadowCanvas.enabled = false;

                    transparentShadowState = false;
                }
            }
            else
            {
                if (!transparentShadowState)
                {
                    uiShadowCanvas.enabled = true;

                    transparentShadowState = true;
                }
            }
        }

        /// <summary>
        /// 置主界面可见性.
        /// </summary>
        public void SetMainUiActive(bool InActive)
        {
            // Sets the main canvas directly, outside the IsCloseMainUI handling in OpenUI and
            // CloseUI, which will set it again on their next open or close.
            uiMainCanvas.enabled = InActive;
        }

        /// <summary>
        /// 飞金币动画.
        /// </summary>
        public void FlyGold(Vector3 InPos, int InGoldNum, bool InIsLocalPos = true)
        {
            // Flights use the top layer (index 2), and its canvas is forced on even when no window
            // is open there.
            uiCanvas[2].enabled = true;
            flyingCount++;
            Transform goldTrans = ResourcesManager.Instance.LoadPrefab("Effect/GetCoin", null, true).transform;
            // Position is applied after parenting, so InIsLocalPos true means a position relative
            // to the top layer root, and false means a world position.
            goldTrans.SetCusParent(uiRoot[2], false, false, false);
            if (InIsLocalPos)
                goldTrans.localPosition = InPos;
            else
                goldTrans.position = InPos;

            // Moves to the gold icon in 0.8 s. The gold is credited only when the flight ends, so
            // the balance lags the call by that time.
            goldTrans.DOMove(goldAnchor, animTime).OnComplete(() =>
            {
                // The top layer canvas stays on while a window or another flight is showing on it.
                if (0 == --flyingCount && null == openingUI[2])
                    uiCanvas[2].enabled = false;

                DataManager.Player.CreditBalance(InGoldNum);

            });
        }

        /// <summary>
        /// 飞道具动画.
        /// </summary>
        /// <param name="InPos"> 道具出现的位置. </param>
        /// <param name="InPropId"> 道具 id. </param>
        /// <param name="InPropCount"> 道具数量. </param>
        /// <param name="InIsLocalPos"> 开始位置是否是 local. </param>
        public void FlyProp(Vector3 InPos, int InPropId, int InPropCount, bool InIsLocalPos = true)
        {
            uiCanvas[2].enabled = true;
            flyingCount++;
            // Ids above 10004 use the icon and target of the id five lower: 10007 flies as prop
            // 10002, while 10004 and below use their own id.
            int iconPropId = InPropId > 10004 ? InPropId - 5 : InPropId;

            // The target is the matching prop icon in the scene's UiGame; with no UiGame the item
            // flies to the world origin.
            var uiGame = FindObjectOfType<UiGame>();
            Vector3 target = null == uiGame ? Vector3.zero : uiGame.GetPropItem(iconPropId).GetIconPos(false);

            // Loaded directly under the top layer root, so InIsLocalPos works as in FlyGold.
            Transform propTrans = ResourcesManager.Instance.LoadPrefab($"UI/Prefabs/Prop/{iconPropId}", uiRoot[2], true).transform;
            if (InIsLocalPos)
                propTrans.localPosition = InPos;
            else
                propTrans.position = InPos;
            // Shrinks to 0.4 scale alongside the move, both lasting animTime.
            propTrans.DOScale(new Vector3(0.4f, 0.4f, 0.4f), animTime);
            propTrans.DOMove(target, animTime).OnComplete(() =>
            {
                if (0 == --flyingCount && null == openingUI[2])
                    uiCanvas[2].enabled = false;

                // The item is credited only after the animation completes.
                DataManager.Player.AddProp(InPropId, InPropCount);
                // The flying copy is destroyed after crediting; the credited id is InPropId, not
                // the icon id.
                Destroy(propTrans.gameObject);
            });
        }

        /// <summary>
        /// One cached window: its name, config row, instance, transform and UiBase component, all
        /// fixed at construction.
        /// </summary>
        private class UiPoolItem
        {
            public readonly string UiName;
            public readonly GameObject UiGameObj;
            public readonly UiLayerConfig UiLayerCfg;
            public readonly Transform UiTrans;
            public readonly UiBase BaseController;

            public UiPoolItem(string InUiName, UiLayerConfig InUiLayerCfg, Transform InTrans, int InLayer)
            {
                this.UiName = InUiName;
                this.UiLayerCfg = InUiLayerCfg;
                // Instantiated under the given pool root, so a new window starts parked there
                // until OpenUI reparents it.
                this.UiGameObj = UnityEngine.Object.Instantiate(ResourcesManager.Instance.Load<GameObject>(UiLayerCfg.Path), InTrans);
                // On failure UiTrans and BaseController stay null.
                if (null == UiGameObj)
                {
                    Log.Error("Cannot load prefabs named " + this.UiLayerCfg.Name + " under directory " + this.UiLayerCfg.Path);
                }
                else
                {
                    BaseController = UiGameObj.GetComponent<UiBase>();
                    UiTrans = UiGameObj.transform;
                    UiTrans.localPosition = Vector3.zero;
                    UiTrans.localScale = Vector3.one;
                    UiTrans.localRotation = Quaternion.identity;

                    // Assigns the layer's Unity layer to the root and every active descendant.
                    // This GetComponentsInChildren overload skips inactive children, so they keep
                    // their layer.
                    Transform[] childTrans = UiTrans.GetComponentsInChildren<Transform>();
                    int transLength = childTrans.Length;
                    for (int i = 0; i < transLength; i++)
                    {
                        childTrans[i].gameObject.layer = InLayer;
                    }
                }
            }
        }
    }
}
