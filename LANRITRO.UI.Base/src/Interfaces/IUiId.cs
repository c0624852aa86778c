namespace LANRITRO.UI.Interfaces
{
    public interface IUiId
    {
        /// <summary>
        /// Id of an open user interface; UiManager gives it when it opens the screen and closes the
        /// screen by it.
        /// </summary>
        string Id { get; set; }
    }
}
