/*
 * Tag strings for the leaderboard requests, used as BestHTTP request tags and log prefixes.
 */
using BestHTTP;

public class RankHttp
{
    public const string UploadData = "uploadData";
    public const string RequestData = "requestData";

    public const string GetReward = "getReward";
    public const string GetRule = "getRule";
    public const string ClaimReward = "claimReward";
}
