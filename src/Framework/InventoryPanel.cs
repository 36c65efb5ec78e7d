/// <summary>The inventory HUD panel.</summary>
public class InventoryPanel : GenericPanel<InventoryPanel>
{
}
