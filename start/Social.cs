// The social side: the online, gift, question and mail assistants with their pages, the send-gift popup,
// the leaderboards of the level popup and the win page, the online-only signs, and the coin packs.
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Looks up pages by name that other builders made earlier: LevelList/LevelListUI, LifeBuy and
    /// LevelSelectedPopup from BuildMapUI, plus WinAward and win_BuyCoins, which must already be
    /// under baseUI. Scenes.Build calls this one last.
    /// </summary>
    static void BuildSocial(GameObject assistants, Transform baseUI)
    {
        var ui = baseUI.GetComponent<UIAssistant>();
        assistants.AddComponent<Online>();
        assistants.AddComponent<GiftAssistant>();

        var ask = Page(baseUI, "Question", true);
        var question = assistants.AddComponent<Question>();
        question.text = Node<TextMeshProUGUI>(ask.transform, "Text");
        question.answers = new TextMeshProUGUI[2];
        // Two answer buttons with empty labels. Button i passes i as a string ("0" or "1") to
        // Question.Answer.
        for (int i = 0; i < 2; i++)
        {
            var answer = Button(ask.transform, "Answer" + i, "");
            // Finds the child named "Label" that Button creates and hands its text to Question.
            question.answers[i] = answer.transform.Find("Label").GetComponent<TextMeshProUGUI>();
            answer.onClick.AddPersistentListener(question, "Answer", i.ToString());
        }

        var mailPage = Page(baseUI, "Mail", true);
        var mail = assistants.AddComponent<MailController>();
        var page = mailPage.AddComponent<MailPage>();
        page.list = Node(mailPage.transform, "List").transform;
        // Each mail row comes from a "Request" prefab, a Button with a Text child.
        page.rowPrefab = GameObject.CreatePrefab("Request", true).AddComponent<Button>();
        Node<TextMeshProUGUI>(page.rowPrefab.transform, "Text");
        // Each counter subscribes to one of the mail controller's events and updates its Count
        // label when that event fires.
        MailCount(mailPage.transform, "All", mail.AllMailsEvent);
        MailCount(mailPage.transform, "Gifts", mail.GiftMailsEvent);
        MailCount(mailPage.transform, "Wishes", mail.WishMailsEvent);
        Button(mailPage.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");

        var bar = baseUI.Find("LevelList").Find("LevelListUI");
        // Both sign nodes are made inactive, given their mode and children, and only then switched
        // on. OnlineOnly carries Mail and SendGift, and OfflineOnly carries the connect_please
        // label.
        var online = Node<SignMode>(bar, "OnlineOnly", false);
        online.mode = FacebookMode.Online;
        Button(online.transform, "Mail", "Mail").onClick.AddPersistentListener(ui, "ShowPage", "Mail");
        Button(online.transform, "SendGift", "Send a gift").onClick.AddPersistentListener(ui, "ShowPage", "SendGift");
        online.gameObject.SetActive(true);
        var offline = Node<SignMode>(bar, "OfflineOnly", false);
        offline.mode = FacebookMode.Offline;
        Node<TextMeshProUGUI>(offline.transform, "Text").gameObject.AddComponent<DinaLabel>().key = "connect_please";
        offline.gameObject.SetActive(true);

        var gift = Page(baseUI, "SendGift", true).AddComponent<SendGiftPopup>();
        // The item sent as a gift is one life.
        gift.itemInfo = new InventoryItemInfo { ItemID = "life", Count = 1 };
        Node(gift.transform, "Area");
        var cell = GameObject.CreatePrefab("Friend", true).AddComponent<ToggledUserCell>();
        cell.Avatar = Node<Image>(cell.transform, "Avatar").gameObject.AddComponent<UserAvatarUI>();
        cell.nameLabel = Node<TextMeshProUGUI>(cell.transform, "Name");
        cell.toggle = Node<Toggle>(cell.transform, "Choose");
        gift.UserCellPrefab = cell;
        Button(gift.transform, "Send", "Send").onClick.AddPersistentListener(gift, "Send");
        Button(gift.transform, "Close", "Close").onClick.AddPersistentListener(ui, "ShowPreviousPage");

        var lifeBuy = baseUI.Find("LifeBuy");
        var anchor = Node(lifeBuy, "Anchor").transform;
        // The Anchor transform on the LifeBuy page is passed as the argument to
        // RequestLifeFromSomeFriend.
        Button(lifeBuy, "AskFriends", "Ask friends").onClick.AddPersistentListener(mail, "RequestLifeFromSomeFriend", anchor);

        // The level popup and the win page each get their own leaderboard. Only the win page's
        // board is kept, because the best-score mask compares against it.
        Leaders(baseUI.Find("LevelSelectedPopup"));
        var win = baseUI.Find("WinAward");
        var board = Leaders(win);
        var best = Node<WinScorePresentationMask>(win, "BestScore", false);
        best.mustBe = WinScorePresentationMask.ComparisonOperator.EqualGreater;
        best.leaderBoard = board;
        best.BestScoreLabel = Node<TextMeshProUGUI>(win, "Best");
        Node<TextMeshProUGUI>(best.transform, "NewBest").gameObject.AddComponent<DinaLabel>().key = "new_best";
        best.gameObject.SetActive(true);

        BuildCoins(baseUI.Find("win_BuyCoins"));
    }

    static void MailCount(Transform page, string name, MailController.MailCountEvent counted)
    {
        var counter = Node<NotificationEventCounter>(page, name);
        counter.Label = Node<TextMeshProUGUI>(counter.transform, "Count");
        counted.AddPersistentListener(counter, "UpdateCounter");
    }

    /// <summary>
    /// The Rows board is the scroll view's content and is built inactive until its share button and
    /// row prefab are set, after which it is switched on.
    /// </summary>
    static LeaderBoard Leaders(Transform page)
    {
        var scroll = Node<ScrollRect>(page, "Leaders");
        scroll.gameObject.AddComponent<ScrollRectEnsureVisible>();
        var board = Node<LeaderBoard>(scroll.transform, "Rows", false);
        scroll.content = board.GetComponent<RectTransform>();
        board.scrollRect = scroll;
        var share = Node<ShareButton>(scroll.transform, "Share", false);
        share.text = Fields("share_text")[0];
        share.gameObject.AddComponent<Button>().onClick.AddPersistentListener(share, "Share");
        board.shareButton = share;
        var row = GameObject.CreatePrefab("Leader", true).AddComponent<LeaderBoardItem>();
        row.placeLabel = Node<TextMeshProUGUI>(row.transform, "Place");
        row.nameLabel = Node<TextMeshProUGUI>(row.transform, "Name");
        row.scoreLabel = Node<TextMeshProUGUI>(row.transform, "Score");
        row.avatar = Node<Image>(row.transform, "Avatar").gameObject.AddComponent<UserAvatarUI>();
        foreach (var mark in new[] { "greenBg", "arrowUp", "redBg", "arrowDown", "shining" })
            typeof(LeaderBoardItem).GetField(mark).SetValue(row, Node(row.transform, mark, false));
        row.sendLifeButton = Button(row.transform, "SendLife", "Send a life");
        row.sendLifeButton.gameObject.AddComponent<Animation>();
        Node(Node(row.sendLifeButton.transform, "Icons").transform, "Arrow");
        row.sendLifeButton.onClick.AddPersistentListener(row, "SendLifeToFriend");
        board.itemPrefab = row;
        board.gameObject.SetActive(true);
        return board;
    }

    /// <summary>
    /// Builds one card per pack. For example, 300 gives a node "Pack300" whose Coins text reads
    /// "300", with a purchaser for product coins_300 and a count of 300. goldCards keeps the packs
    /// in order: 100, 300, 1000.
    /// </summary>
    static void BuildCoins(Transform page)
    {
        var coins = page.gameObject.AddComponent<winBuyCoins>();
        var packs = new[] { 100, 300, 1000 };
        coins.goldCards = new winBuyCoins.GoldCardItem[packs.Length];
        for (int i = 0; i < packs.Length; i++)
        {
            var card = Node(page, "Pack" + packs[i]);
            var amount = Node<TextMeshProUGUI>(card.transform, "Coins");
            amount.text = packs[i].ToString();
            var purchaser = card.AddComponent<BerryStorePurchaser>();
            purchaser.productId = "coins_" + packs[i];
            purchaser.count = packs[i];
            Button(card.transform, "Buy", "Buy").onClick.AddPersistentListener(purchaser, "Purchase");
            coins.goldCards[i] = new winBuyCoins.GoldCardItem { coinsInCard = amount.gameObject, card = card };
        }
    }
}
