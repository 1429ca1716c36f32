using FairyGUI;

public class EventUIData
{
    public const string EventTypeNameMain = "main";
    public const string EventTypeNameParis = "paris";

    private EducationData mainData;

    private int id;
    public string idString;
    public EventData eventData;
    public string name;
    public ObjectConfig objectConfig;

    /// <summary>
    /// Event Show Url
    /// </summary>
	public string ShowURL;
    public string shadowUrl;

    /// <summary>
    /// Initializes a new instance of the <see cref="EventUIData"/> class.
    /// </summary>
    /// <param name="eventData">Event data.</param>
    public EventUIData(EventData eventData, EducationData mainData)
    {
        this.mainData = mainData;
        this.eventData = eventData;
        this.id = this.eventData.id;
        this.idString = this.id.ToString();
        // The object config must exist, because its Title is read next.
        this.objectConfig = ConfigHandler<ObjectDataHandler>.Instance.GetObjectConfig(this.eventData.config.Key);
        this.name = Common.LocalizedStringForKey(this.objectConfig.Title, true);
        // This links back to the event data, so a later EventUIData for the same event replaces
        // this one.
        this.eventData.uiData = this;

        this.shadowUrl = UIPackage.NormalizeURL(string.Format("ui://CommonUI/City{0}ShadowIcon", this.id));
    }

    /// <summary>
    /// Updates the value.
    /// </summary>
    public void updateValue()
    {
    }
}
