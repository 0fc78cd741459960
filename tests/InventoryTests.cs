/*
 * Checks InventoryManager, its InventoryIcon views, InvokeEventIfHasItem and AddIconToLayoutGroup.
 * The icon prefab and the Gem sprite are registered as "Inventory/Icon" and "Inventory/Gem"
 * resources. Icons are laid out in a 50 by 200 vertical layout group. A second manager created
 * later restores what the first one saved, so the tests check both the live inventory and the
 * restored one.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class InventoryTests : SceneTest
{
    readonly Sprite gem = new Sprite { name = "Gem" };
    readonly GameObject icon;
    readonly LayoutGroup group;

    public InventoryTests()
    {
        // Clearing the static instance makes each test's Manager call start without a leftover
        // manager from a previous test.
        InventoryManager.Instance = null;
        icon = Host.Prefab("Icon");
        icon.AddComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
        // The background Image sits on the icon root, while the sprite image and the two texts are
        // child parts made by Part.
        icon.AddComponent<InventoryIcon>().Set("iconBackground", icon.AddComponent<Image>()).Set("iconImage", Part<Image>())
            .Set("itemNameText", Part<Text>()).Set("itemAmountText", Part<Text>());
        Host.AddResource("Inventory/Icon", icon);
        Host.AddResource("Inventory/Gem", gem);
        var icons = new GameObject("Icons");
        icons.AddComponent<RectTransform>().sizeDelta = new Vector2(50, 200);
        group = icons.AddComponent<VerticalLayoutGroup>();
    }

    T Part<T>() where T : Component
    {
        var part = new GameObject(typeof(T).Name);
        part.transform.SetParent(icon.transform);
        return part.AddComponent<T>();
    }

    InventoryManager Manager()
    {
        var manager = Inactive("Inventory");
        manager.AddComponent<InventoryManager>().Set("iconLayoutGroup", group);
        manager.SetActive(true);
        return manager.GetComponent<InventoryManager>();
    }

    Item Gem()
    {
        var item = Inactive("Gem").AddComponent<Item>();
        item.itemName = "Gem";
        item.itemSprite = gem;
        item.gameObject.SetActive(true);
        return item;
    }

    /// <summary>
    /// Reads a private field of the icon by name and casts it to the expected component type.
    /// </summary>
    static T Of<T>(InventoryIcon icon, string field) { return (T)icon.Get(field); }

    [Fact]
    public void AddingCountsUpUnderOneIconRemovingDropsItAtZeroAndANewManagerRestoresTheSavedInventory()
    {
        InventoryManager manager = Manager();
        Item item = Gem();
        manager.AddToInventory(item);
        manager.AddToInventory(item);
        // Adding the same item twice gives one entry with amount 2 rather than two entries.
        InventoryItemInfo info = Assert.Single(manager.Inventory.Items);
        Assert.Equal(2, info.itemAmount);
        Assert.Same(gem, Of<Image>(info.icon, "iconImage").sprite);
        Assert.Equal("Gem 2", Of<Text>(info.icon, "itemNameText").text + " " + Of<Text>(info.icon, "itemAmountText").text);
        Host.Step();
        Assert.Equal(1, group.transform.childCount);
        // In the 200 pixel tall group, the 50 pixel icon is centred at 100 - 25 = 75 from the
        // group's centre.
        Near(new Vector3(0, 75), info.icon.transform.localPosition);

        manager.RemoveFromInventory(item);
        // A new manager built after the removal loads the inventory saved at that point, with an
        // amount of 1.
        InventoryItemInfo restored = Assert.Single(Manager().Inventory.Items);
        Assert.Equal(1, restored.itemAmount);
        Assert.Equal("1", Of<Text>(info.icon, "itemAmountText").text);
        Assert.Equal("1", Of<Text>(restored.icon, "itemAmountText").text);
        Assert.Same(gem, Of<Image>(restored.icon, "iconImage").sprite);
        manager.RemoveFromInventory(item);
        Host.Step();
        Assert.Empty(manager.Inventory.Items);
        // Once the first manager's gem reaches zero, its icon is gone. Only the icon made by the
        // restoring manager is left in the group.
        Assert.Same(restored.icon, Assert.Single(group.GetComponentsInChildren<InventoryIcon>()));
        // The empty inventory is also what a further manager restores.
        Assert.Empty(Manager().Inventory.Items);
    }

    [Fact]
    public void HeldItemsDisableThemselvesChecksFireHasOrMissingAndIconsTakeTheirParts()
    {
        InventoryManager manager = Manager();
        Item item = Gem();
        manager.AddToInventory(item);
        Assert.True(item.gameObject.activeSelf);
        // A second Gem turns itself off when activated, because the inventory already holds one.
        Assert.False(Gem().gameObject.activeSelf);

        string found = "";
        var has = new UnityEvent();
        has.AddListener(() => found += "has ");
        var missing = new UnityEvent();
        missing.AddListener(() => found += "missing");
        var checker = Inactive("Player").AddComponent<InvokeEventIfHasItem>().Set("onHasItemUnityEvent", has).Set("onMissingItemUnityEvent", missing);
        checker.gameObject.SetActive(true);
        checker.CheckForItem("Gem");
        checker.CheckForItem("Rock");
        Assert.Equal("has missing", found);

        InventoryIcon shown = manager.Inventory.Items[0].icon;
        shown.SetIconBackground(gem);
        shown.SetIconName("Gem");
        // A negative amount is shown as it is, as "-1".
        shown.SetIconAmount(-1);
        Assert.Same(gem, Of<Image>(shown, "iconBackground").sprite);
        Assert.Equal("Gem", Of<Text>(shown, "itemNameText").text);
        Assert.Equal("-1", Of<Text>(shown, "itemAmountText").text);

        var adder = Inactive("Adder").AddComponent<AddIconToLayoutGroup>().Set("icon", icon)
            .Set("layoutGroup", group).Set("item", item);
        adder.gameObject.SetActive(true);
        adder.AddToGroup();
        Host.Step();
        Assert.Same(gem, Of<Image>(group.transform.GetChild(1).GetComponent<InventoryIcon>(), "iconImage").sprite);
        // The added icon comes after the first one, 50 pixels lower, at 75 - 50 = 25.
        Near(new Vector3(0, 25), group.transform.GetChild(1).localPosition);
        adder.RemoveFromGroup();
        Host.Step();
        Assert.Equal(1, group.transform.childCount);
    }
}
