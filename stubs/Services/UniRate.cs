// Stand-in for UniRate (the rate-this-app prompt): there is no store to open here, so requests are only counted.
public class UniRate
{
    public delegate void OnUserAttemptToRateDelegate();

    static UniRate instance;

    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void Init()
    {
        // A new run starts with a fresh instance (the old run's handlers dropped).
        UnityEngine.Engine.Cleared += () => instance = null;
    }

    public static UniRate Instance { get { return instance ?? (instance = new UniRate()); } }

    /// <summary>Raised when the player chooses to rate; no store page opens here, so it is never raised.</summary>
    public event OnUserAttemptToRateDelegate OnUserAttemptToRate;

    /// <summary>How many times the store's rating page was asked for, and how many times the prompt was asked for.</summary>
    public int rateRequests, promptRequests;

    public void RateIfNetworkAvailable() { rateRequests++; }

    public void PromptIfNetworkAvailable() { promptRequests++; }
}
