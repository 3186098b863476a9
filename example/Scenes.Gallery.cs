// Stands in for the game's scene file, its gallery and tutorial parts: the
// cutscene gallery, the image gallery, more street art and tutorial items, the tutorial list.
using System.Reflection;
using DoozyUI;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Slots of the cutscene gallery (Flashback1992Game.m_cutsceneUnlocked).</summary>
    public const int CutsceneSlots = 12;

    static void BuildGalleries(Flashback1992Game game, Transform ui, Transform prefabs)
    {
        Transform settings = ui.Find("SettingsMenu");
        game.gameObject.AddComponent<CutscenePlayer>();
        // The Cutscene_0 option is on by default.
        game.m_cutsceneUnlocked[0] = true;

        // The cutscene gallery: a button a slot, its lock and unlock marks, a click plays it.
        MakeButton("Button_Cutscenes", settings, "Options_Cutscenes");
        Transform cutscenes = MakeElement("Options_Cutscenes", settings, false);
        for (int i = 0; i < CutsceneSlots; i++)
        {
            CheckCutsceneLock slot = Ui<CheckCutsceneLock>("Button_Cutscene" + i, cutscenes, typeof(Button));
            slot.m_cutsceneId = i;
            slot.m_lock = Ui("Lock", slot.transform, typeof(Image));
            slot.m_unlock = Ui("Unlock", slot.transform, typeof(Image));
            slot.GetComponent<Button>().onClick.AddListener(slot.Play);
        }

        // The image gallery in Options_Gallery, its preview in Options_GalleryPreview.
        MakeButton("Button_Gallery", settings, "Options_Gallery");
        // Its items are built at load, so the unlocks loaded with the options reach them.
        Transform gallery = ui.Find("Options_Gallery");
        gallery.gameObject.SetActive(true);
        gallery.GetComponent<UIElement>().startHidden = true;
        bl_GalleryManager manager = Ui<bl_GalleryManager>("GalleryManager", gallery);
        foreach (string name in new[] { "Poster", "Mural", "Sketch" })
        {
            manager.m_Items.Add(new bl_UGFInfo { m_ItemName = name, m_ItemIcon = MakeSprite(name) });
        }
        manager.m_lockedSprite = MakeSprite("Locked");
        ScrollRect scroll = Ui<ScrollRect>("Scroll", manager.transform);
        manager.GalleryPanel = scroll.content = (RectTransform)Ui("Content", scroll.transform).transform;
        typeof(bl_GalleryManager).GetField("ScrollList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, scroll);
        manager.m_centerObject = Ui("Center", manager.transform);
        manager.m_centerObject.SetActive(false);
        manager.m_textCredits = MakeText("Credits", manager.transform, null);
        manager.m_infoText = MakeText("Info", manager.transform, "");
        manager.m_zoomButton = Ui<Button>("Button_Zoom", manager.transform);
        manager.m_zoomButton.onClick.AddListener(manager.StartPreview);
        bl_GalleryItem item = Ui<bl_GalleryItem>("GalleryItem", prefabs);
        item.m_IconImage = Ui<Image>("Icon", item.transform);
        item.m_NameText = Ui<Text>("Name", item.transform);
        item.m_particle = Make<ParticleSystem>("Particle", item.transform);
        item.m_particle.playOnAwake = false;
        manager.ItemPrefab = item.gameObject;
        Transform preview = ui.Find("Options_GalleryPreview");
        manager.FullWindowRoot = preview.gameObject;
        manager.m_FullIcon = Ui<Image>("Picture", preview);
        manager.m_TextName = Ui<Text>("Name", preview);
        UIButton back = MakeButton("Button_GalleryPreviewBack", preview, null, "Options_GalleryPreview").GetComponent<UIButton>();
        back.m_showElements = new[] { "SettingsMenu", "Options_Gallery" };
        Object.FindObjectOfType<OptionsManager>().m_galleryManager = manager;

        // Street art: the stop particles wait for the catch; one more item here, one in the next room.
        StreetArtManager streetArt = Object.FindObjectOfType<StreetArtManager>();
        streetArt.m_itemPrefab.GetComponent<StreetArtObject>().m_stopParticle.playOnAwake = false;
        streetArt.m_streetArtlist.m_list.Add(new StreetArtItem { m_level = 0, m_position = new Vector3(200f, 142f, 1f) });
        streetArt.m_streetArtlist.m_list.Add(new StreetArtItem { m_level = 0, m_position = new Vector3(96f, 142f, 2f) });

        // Tutorials: a jump hint shown twice that chains a gun hint, and a hint needing an item.
        TutorialList tutorials = game.GetComponent<TutorialManager>().m_tutorial;
        TutorialItem gun = MakeTutorial("Gun", 0, new Vector3(0f, 0f, 0f), 0f);
        gun.m_active = false;
        TutorialItem jump = MakeTutorial("Jump", 0, new Vector3(160f, 142f, 1f), 0.5f);
        jump.m_repeatCount = 2;
        jump.m_next = gun;
        TutorialItem use = MakeTutorial("Use", 0, new Vector3(96f, 142f, 2f), 0f);
        use.m_itemInventory = "KEY";
        tutorials.m_tutorialList[0].m_image = MakeSprite("Walk");
        tutorials.m_tutorialList.AddRange(new[] { jump, gun, use });

        // The tutorial list screen: a button a tutorial; selecting one shows its image and texts.
        MakeButton("Button_Tutorials", settings, "Options_Tutorials");
        Transform screen = MakeElement("Options_Tutorials", settings, false);
        TutorialListManager list = screen.gameObject.AddComponent<TutorialListManager>();
        list.m_uiElement = screen.GetComponent<UIElement>();
        list.m_currentList = tutorials;
        list.m_scrollCenter = Ui<ScrolRectCenterToItem>("Scroll", screen, typeof(ScrollRect));
        list.m_scrollCenter.m_listManager = list;
        list.m_content = Ui("Content", list.m_scrollCenter.transform);
        list.m_scrollCenter.GetComponent<ScrollRect>().content = (RectTransform)list.m_content.transform;
        list.m_image = Ui<Image>("Image", screen);
        list.m_turtorialName = MakeText("Name", screen, "").GetComponent<I2.Loc.Localize>();
        list.m_description = MakeText("Description", screen, "").GetComponent<I2.Loc.Localize>();
        ScrollRectItem button = Ui<ScrollRectItem>("TutorialButton", prefabs, typeof(Button));
        MakeText("Label", button.transform, "");
        button.GetComponent<Button>().onClick.AddListener(button.select);
        list.m_buttonPrefab = button.gameObject;
    }

    static TutorialItem MakeTutorial(string name, int level, Vector3 position, float delay)
    {
        TutorialItem item = ScriptableObject.CreateInstance<TutorialItem>();
        item.name = name;
        item.m_label = "TUTO_" + name.ToUpperInvariant() + "_TITLE";
        item.m_text = "TUTO_" + name.ToUpperInvariant() + "_TEXT";
        item.m_level = level;
        item.m_position = position;
        item.m_rangeEnter = new Vector3(8f, 8f, 0f);
        item.m_rangeExit = new Vector3(32f, 32f, 0f);
        item.m_displayDelay = delay;
        item.m_image = MakeSprite(name);
        return item;
    }

    static Sprite MakeSprite(string name)
    {
        Sprite sprite = Sprite.Create(MakeTexture(name), new Rect(0f, 0f, 4f, 4f), new Vector2(0.5f, 0.5f));
        sprite.name = name;
        return sprite;
    }
}
