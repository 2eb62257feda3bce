// Stand-in for the app store's billing service. It answers unpaid to every purchase and restore;
// only a test's own call (AnswerPaidForTest) makes it answer paid.
using System;

namespace Billing
{
    public static class Store
    {
        static bool answerPaid;

        public static void AnswerPaidForTest()
        {
            answerPaid = true;
        }

        /// <summary>Asks for a purchase of the product; the answer says whether it was paid.</summary>
        public static void Purchase(string productId, Action<bool> onAnswer)
        {
            onAnswer(answerPaid);
        }

        /// <summary>Asks to restore earlier purchases; the answer says whether the account had paid.</summary>
        public static void Restore(Action<bool> onAnswer)
        {
            onAnswer(answerPaid);
        }
    }
}
