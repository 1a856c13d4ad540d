// Stand-in for the store's billing service: a purchase is answered unpaid (failed or cancelled) and
// restore gives back only what was bought. Only a test's own call to AnswerPaidForTests makes it
// answer paid.
using System;
using System.Collections.Generic;

public static class Billing
{
    static bool answerPaid;
    static readonly List<string> purchased = new List<string>();

    public static void AnswerPaidForTests(bool paid) { answerPaid = paid; if (!paid) purchased.Clear(); }

    // The answer is "purchased", "cancelled" or "failed".
    public static void Purchase(string productId, Action<string> answer)
    {
        if (answerPaid) { purchased.Add(productId); answer("purchased"); }
        else answer("failed");
    }

    public static void Restore(Action<string> restored)
    {
        foreach (var p in purchased) restored(p);
    }
}
