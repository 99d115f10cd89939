// A stand-in for the Unity editor (not Unity): the menu attribute and the selection that the level tools use.
namespace UnityEditor {
    public class MenuItemAttribute : System.Attribute {
        public string menuItem;

        public MenuItemAttribute(string itemName) {
            menuItem = itemName;
        }
    }

    public static class Selection {
        public static UnityEngine.GameObject activeGameObject;
    }
}
