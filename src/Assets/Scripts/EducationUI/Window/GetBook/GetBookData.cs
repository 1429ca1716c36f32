/// <summary>
/// Holds a book config or an ad type, set by separate constructors; the other stays null.
/// </summary>
public class GetBookData {

    public BookConfig bookConfig {
        get;
        private set;
    }
    public string adType {
        get;
        private set;
    }

    public GetBookData(BookConfig bookConfig) {
        this.bookConfig = bookConfig;
    }

    public GetBookData(string adType) {
        this.adType = adType;
    }
}
