using System;
using System.Collections;
using UnityEngine;

namespace PriveLio
{
    public static class tk2dTextMeshEx
    {
        /// <summary>
        /// Counts the number shown on the text mesh up (or down) to target over the given seconds,
        /// then calls back. The text is written with thousands separators, as the coin labels are.
        /// </summary>
        public static void IncreaseNumberWithAnimation(this tk2dTextMesh textMesh, int target, float seconds, Action callback)
        {
            int from;
            int.TryParse(textMesh.text.Replace(",", ""), out from);
            textMesh.StartCoroutine(CoIncrease(textMesh, from, target, seconds, callback));
        }

        static IEnumerator CoIncrease(tk2dTextMesh textMesh, int from, int target, float seconds, Action callback)
        {
            for (float elapsed = 0f; elapsed < seconds; elapsed += Time.deltaTime)
            {
                textMesh.text = string.Format("{0:#,###0}", Mathf.RoundToInt(Mathf.Lerp(from, target, elapsed / seconds)));
                textMesh.Commit();
                yield return null;
            }

            textMesh.text = string.Format("{0:#,###0}", target);
            textMesh.Commit();
            if (callback != null)
            {
                callback();
            }
        }
    }
}
