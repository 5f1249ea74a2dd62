/*
 * Shows a combo counter. Each ComBoIncrease adds one to the count, shows it and pulses the text
 * unless a pulse is already running. It also restarts a 3 s timer; when the timer runs out, the
 * count goes back to zero and the object is hidden.
 */
using DG.Tweening;
using UnityEngine;

public class ComBoController : MonoBehaviour
{
    public tk2dTextMesh textMeshNumberCombo;
    private int numberCombo;

    private bool isRun;

    public void ComBoIncrease()
    {
        numberCombo++;
        if (!isRun)
        {
            textMeshNumberCombo.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.2f).SetEase(Ease.OutBounce)
                .SetLoops(2, LoopType.Yoyo).OnComplete(EndRun);
            isRun = true;
        }

        textMeshNumberCombo.text = numberCombo.ToString();
        textMeshNumberCombo.Commit();
        CancelInvoke("End");
        Invoke("End", 3);
    }

    void EndRun()
    {
        isRun = false;
    }

    private void End()
    {
        numberCombo = 0;
        gameObject.SetActive(false);
    }
}
