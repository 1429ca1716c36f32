namespace GamePurchasing
{
    public enum IAPStatus
    {
        Purchasing = 0,     // 购买中
        Purchased = 1,      // 已付款, 待验证
        Verifying = 2,      // 服务器验证中
        Verified = 3,       // 验证成功, 待发放
        VerifyFailed = 4,   // 验证失败
    }
}
