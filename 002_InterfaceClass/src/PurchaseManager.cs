using InterfaceClass;
using UnityEngine;

/// <summary>
/// 购买高级账户：向应用商店的计费服务发起购买、打赏和恢复购买，并把结果告诉用户。
/// </summary>
public class PurchaseManager : MonoBehaviour
{
    private const string seniorAccountID = "senior_account";
    private const string rewardID = "reward";

    /// <summary>
    /// Reports store purchases to the user through alert windows and marks the account as senior
    /// when a purchase or a restore succeeds.
    /// </summary>
    public void createCalculatePurchaseWindow()
    {
        // With true, either button closes the window. Btn1, relabelled as the purchase button,
        // then starts the purchase.
        AlertWindow alertWindow = new AlertWindow(true);
        alertWindow.setElement("该计算为高级功能\n请花点小钱支持一下我们吧~\n一次购买即可永久解锁所有功能", "购买");
        alertWindow.setLabelBigSize();
        alertWindow.addListener1(OnPurchaseClicked);
    }

    public void OnPurchaseClicked()
    {
        // The analytics event is recorded before the store call, so it counts attempts whatever
        // the outcome.
        Umeng.Analytics.Event("Purchase");
        Billing.Store.Purchase(seniorAccountID, isPaid => purchaseAnswered(isPaid, "购买成功\n已解锁所有高级功能", "购买未完成"));
    }

    public void OnRewardBtnClicked()
    {
        // A tip never changes the account. It only shows the thank-you or not-completed message.
        Billing.Store.Purchase(rewardID, isPaid => new AlertContainer(isPaid ? "谢谢您的打赏！" : "打赏未完成", !isPaid));
    }

    public void OnRestoreClicked()
    {
        Billing.Store.Restore(isPaid => purchaseAnswered(isPaid, "已恢复购买\n已解锁所有高级功能", "未找到该账号的购买记录"));
    }

    private void purchaseAnswered(bool isPaid, string paidStr, string unpaidStr)
    {
        if (isPaid)
        {
            // The flag is only ever set to true, so a failed purchase or restore leaves an
            // existing senior account as it is.
            SettingParas.isSeniorAccount = true;
        }
        new AlertContainer(isPaid ? paidStr : unpaidStr, !isPaid);
    }
}
