// Stand-in for the Umeng analytics SDK (Umeng.GA): prints one line for each call; nothing is sent.
using UnityEngine;

namespace Umeng
{
    public static class GA
    {
        public static void StartLevel(string level)
        {
            Debug.Log("Umeng: StartLevel " + level);
        }

        public static void FinishLevel(string level)
        {
            Debug.Log("Umeng: FinishLevel " + level);
        }

        public static void Pay(float cash, int source, float coin)
        {
            Debug.Log("Umeng: Pay " + cash + " " + source + " " + coin);
        }
    }
}
