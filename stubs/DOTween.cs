// Stand-in for the DOTween tweening package: DOFade moves a UI graphic's alpha to the end value
// over the duration, in scaled time.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOFade(this Graphic target, float endValue, float duration) => Engine.Run(null, Fade(target, target.color.a, endValue, duration));

        static IEnumerator Fade(Graphic target, float startValue, float endValue, float duration)
        {
            for (float t = 0; t < duration; t += Time.deltaTime)
            {
                target.color.a = Mathf.Lerp(startValue, endValue, t / duration);
                yield return null;
            }
            target.color.a = endValue;
        }
    }
}
