/*
 * Builds the skin shop and the daily task panel under the main canvas, with their prefabs under
 * the inactive assets root. A root skin manager holds three parallel 30-entry arrays: skin models
 * sharing one white material, named sprites and prices. The shop panel, its preview (ShowModle),
 * the skin item prefab and the task panel are cross-linked with the skin manager, the shop panel
 * and the hub's coinUnit and titleUI. Each button is wired by a persistent listener to the method
 * it is named after, some with an index argument.
 */
using lanrorel;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    public partial class HubScene
    {
        public JZShopPanel shopPanel;
        public ShowModle showModle;
        public JZSkinManager skinManager;
        public TaskPanel taskPanel;

        /// <summary>
        /// The skin shop and the daily tasks. The shop: tabs "ChangeTab0".."ChangeTab2" (skins, coin packs,
        /// a spare tab that ChangeTab always hides), the skin items under "SkinItemRoot", the preview
        /// (ShowModle) with "UnLock", "SHIyong" and "FreeCoin", the coin packs "Pay0".."Pay3" and "Close".
        /// JZSkinManager holds 30 blank skins priced 100 to 600 coins. The task panel builds its rows from
        /// the "TaskItem" prefab ("GetReward", "GetRewardByAD") and closes with "Close".
        /// </summary>
        partial void BuildShop()
        {
            // Created at the scene root, not under the canvas or assets.
            skinManager = Obj<JZSkinManager>("JZSkinManager", null);
            skinManager.skins = new GameObject[30];
            skinManager.skinSprites = new Sprite[30];
            skinManager.itemInfos = new ItemInfo[30];
            var skinMat = Mat("Skin", Color.white);
            // Index i gives skin number i + 1 and price 100 * (1 + i / 5) with integer division:
            // Skin1 to Skin5 cost 100, Skin6 to Skin10 cost 200, and Skin30 (i = 29, 29 / 5 = 5)
            // costs 600.
            for (int i = 0; i < 30; i++)
            {
                var skin = Obj("Skin" + (i + 1), assets);
                Obj<MeshRenderer>("Mesh", skin).sharedMaterial = skinMat;
                skinManager.skins[i] = skin;
                skinManager.skinSprites[i] = new Sprite { name = "Skin" + (i + 1) };
                // Prices rise by 100 every five skins.
                skinManager.itemInfos[i] = new ItemInfo { coin = 100 * (1 + i / 5) };
            }

            shopPanel = Ui<JZShopPanel>("JZShopPanel", canvas, false);
            // Build calls BuildShop after BuildHub, so titleUI and coinUnit here hold whatever
            // BuildHub left in them.
            titleUI.jZShopPanel = shopPanel;
            var shop = shopPanel.gameObject;
            shopPanel.canvasGroup = shop.AddComponent<CanvasGroup>();
            shopPanel.coinUnit = coinUnit;
            shopPanel.jZSkinManager = skinManager;
            var top = Ui("Top", shop);
            var buttom = Ui("Buttom", shop);
            shopPanel.top = top.GetComponent<RectTransform>();
            shopPanel.buttom = buttom.GetComponent<RectTransform>();
            Button("Close", top, shopPanel.Close);

            string[] tabs = { "Skins", "Coins", "Spare" };
            // activeTabs, grayTabs and panelRoot are parallel: index 0 is the skin tab, 1 is the
            // coin packs and 2 is the spare tab.
            shopPanel.activeTabs = new GameObject[tabs.Length];
            shopPanel.grayTabs = new GameObject[tabs.Length];
            shopPanel.panelRoot = new GameObject[tabs.Length];
            for (int i = 0; i < tabs.Length; i++)
            {
                shopPanel.activeTabs[i] = Ui("Tab" + i, buttom);
                // Each gray tab is a button that calls ChangeTab with its own index, so ChangeTab0
                // passes 0.
                shopPanel.grayTabs[i] = Button("ChangeTab" + i, buttom, shopPanel.ChangeTab, i).gameObject;
                shopPanel.panelRoot[i] = Ui(tabs[i], buttom);
            }
            // The skin item list and the Selected marker live in panel 0.
            shopPanel.skinItemRoot = Ui("SkinItemRoot", shopPanel.panelRoot[0]).transform;
            shopPanel.selected = Ui("Selected", shopPanel.panelRoot[0]);
            shopPanel.points = new Transform[4];
            // Four pay buttons sit in panel 1, each calling Pay with its index 0 to 3; their
            // transforms are kept in points.
            for (int i = 0; i < 4; i++)
                shopPanel.points[i] = Button("Pay" + i, shopPanel.panelRoot[1], shopPanel.Pay, i).transform;

            showModle = Ui<ShowModle>("ShowModle", top);
            shopPanel.showModle = showModle;
            showModle.jZSkinManager = skinManager;
            showModle.coinUnit = coinUnit;
            showModle.jZShopPanel = shopPanel;
            // The three preview buttons are created hidden, and so is Gift.
            showModle.unLock = Button("UnLock", top, showModle.UnLock, false).gameObject;
            showModle.timeLimit = Button("SHIyong", top, showModle.SHIyong, false).gameObject;
            showModle.freeIcon = Button("FreeCoin", top, showModle.FreeCoin, false).gameObject;
            showModle.gift = Ui("Gift", top, false);
            Label("GiftText", showModle.gift, "gift");

            var item = Ui<SkinItem>("SkinItem", assets);
            item.gameObject.AddComponent<Button>();
            item.jZShopPanel = shopPanel;
            item.jZSkinManager = skinManager;
            // Six state children start hidden; a seventh hidden child, "locked", holds the Price
            // label.
            foreach (var n in new[] { "use", "try", "using", "lockedBySign", "lockedByDuihuanma", "lockByhaoping" })
                Ui(n, item.gameObject, false);
            Label("Price", Ui("locked", item.gameObject, false));
            Ui<Image>("SP", item.gameObject);
            shopPanel.skinItemPrefab = item;

            // The task panel starts hidden and is linked both ways with titleUI.
            taskPanel = Ui<TaskPanel>("TaskPanel", canvas, false);
            titleUI.taskPanel = taskPanel;
            taskPanel.coinUnit = coinUnit;
            taskPanel.titleUI = titleUI;
            taskPanel.taskRoot = Ui("TaskRoot", taskPanel.gameObject).transform;
            Button("Close", taskPanel.gameObject, taskPanel.Close);
            // There is one row prefab under assets, and taskItemPrefab stores its GameObject
            // rather than the TaskItem component.
            var row = Ui<TaskItem>("TaskItem", assets);
            var go = row.gameObject;
            row.taskName = Label("TaskName", go);
            row.taskProgress = Label("TaskProgress", go);
            row.taskSlider = Ui<Slider>("TaskSlider", go);
            row.taskGetBtn = Button("GetReward", go, row.GetReward).gameObject;
            row.taskSkipBtn = Button("GetRewardByAD", go, row.GetRewardByAD).gameObject;
            row.taskHasGet = Label("TaskHasGet", go, "已领取").gameObject;
            row.taskCoinPos = Ui("TaskCoinPos", go);
            row.taskCoinText = Label("TaskCoinText", row.taskCoinPos);
            taskPanel.taskItemPrefab = go;
        }
    }
}
