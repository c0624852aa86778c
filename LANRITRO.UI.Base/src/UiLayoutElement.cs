using System.Collections.Generic;

namespace LANRITRO.UI
{
    /// <summary>
    /// UiElement used to set the Layout in a PlugIn (Ui) xml file
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("({Id}) ({DisplayName}) X({PositionX}) Y({PositionY}) ({DisplayType}) Children({Elements.Count})")]
    public class UiLayoutElement
    {
        /// <summary>
        /// UiElement.Id
        ///     used to Id a UiElement
        ///     usually this should be the name of the ObjectProperty in "Device.dat"
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// UiElement.DisplayName
        ///     used for the DisplayName of a UiElement which contains an Id tag
        ///     usually this should be the DisplayName of the ObjectProperty or an individual name
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// UiElement.PositionX
        ///     used for the X position in a UiGroup which supports DisplayType = Grid
        /// </summary>
        public int PositionX { get; set; }

        /// <summary>
        /// UiElement.PositionY
        ///     used for the Y position in a UiGroup which supports DisplayType = Grid
        /// </summary>
        public int PositionY { get; set; }

        /// <summary>
        /// UiElement.DisplayType
        /// </summary>
        public int DisplayType { get; set; }

        /// <summary>
        /// UiElement.Width
        /// </summary>
        public double? Width { get; set; }

        /// <summary>
        /// UiElement.Height
        /// </summary>
        public double? Height { get; set; }

        /// <summary>
        /// UiElement.CustomId
        ///     used to set a string Id for a UiElement
        ///     usually this should be the name of the ObjectProperty in "Device.dat"
        /// </summary>
        public string CustomId { get; set; }

        /// <summary>
        /// UiElement.Image ("file:" and a path below the images folder) and Description, shown
        /// beside a command
        /// </summary>
        public string Image { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// List of UiElements of a parent UiElement
        /// </summary>
        public List<UiLayoutElement> Elements { get; set; }

        /// <summary>
        /// Walks this element and all its children depth first and collects ids in document order.
        /// With a displaytype given, only elements of that DisplayType contribute, but their
        /// children are still searched.
        /// </summary>
        public List<string> GetElementIds(int? displaytype = null)
        {
            List<string> ids = new List<string>();
            if (displaytype == null || (int)displaytype == DisplayType)
            {
                // Id takes precedence over CustomId, and a custom id is prefixed, so CustomId
                // "Foo" yields "ui_custom_Foo". An element with neither adds nothing.
                if (!string.IsNullOrEmpty(Id)) ids.Add(Id);
                else if (!string.IsNullOrEmpty(CustomId)) ids.Add("ui_custom_" + CustomId);
            }
            if (Elements != null)
            {
                foreach (UiLayoutElement element in Elements)
                {
                    List<string> elementids = element.GetElementIds(displaytype);
                    // Children return null rather than an empty list when they contribute no ids,
                    // so this check is required before AddRange.
                    if (elementids != null)
                        ids.AddRange(elementids);
                }
            }

            // Returns null, not an empty list, when nothing matched; callers must test for null.
            return ids.Count == 0 ? null : ids;
        }

        /// <summary>
        /// Sets DisplayName on the first element, depth first, whose Id equals id, then stops, so
        /// duplicate ids further on keep their old names. The displaytype argument is not used in
        /// matching.
        /// </summary>
        public bool SetDisplayName(int displaytype, string id, string displayname)
        {
            if (displayname == null)
            {
                // Null arguments only log a warning and the search continues. A null id then
                // matches the first element whose Id is null.
                Logger.Warning($"displayname is null!", new System.Diagnostics.StackTrace());
            }
            if (id == null)
            {
                Logger.Warning($"id is null!", new System.Diagnostics.StackTrace());
            }
            // Compares against Id only; an element identified only by CustomId, including its
            // "ui_custom_" form, is never matched here.
            if (id == Id)
            {
                DisplayName = displayname;
                return true;
            }
            if (Elements != null)
            {
                foreach (UiLayoutElement element in Elements)
                {
                    if (element.SetDisplayName(displaytype, id, displayname))
                        return true;
                }
            }
            return false;
        }
    }
}
