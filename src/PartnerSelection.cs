/*
 * Partner picker: shows one entry of partners at a time with optional DOTween fades, and wraps
 * around with Next and Previous. The index is saved to PlayerPrefs on confirm, and the environment
 * panel follows. Start restores the saved choice without animation.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PartnerSelection : MonoBehaviour
{
    public Partner[] partners;
    public Text partnerNameUI;
    public Text partnerAgeUI;
    public Image partnerImageUI;
    public Button nextBtn;
    public Button prevBtn;

    public bool playFadeAnim;

    int currentIndex;

    void Start()
    {
        if (PlayerPrefs.HasKey(ConstantIdentifiers.Selected_Partner))
        {
            int i = PlayerPrefs.GetInt(ConstantIdentifiers.Selected_Partner);
            SelectPartner(i, false);
        }
        else
        {
            SelectPartner(0, false);
        }
    }

    void SelectPartner(int index, bool playFadeAnim = true)
    {
        // Out-of-range indices are ignored, so a saved index beyond the array leaves the UI
        // unchanged.
        if (index >= 0 && index < partners.Length)
        {
            Debug.Log("Seleting Partner # : " + index);

            currentIndex = index;
            StartCoroutine(UpdatePartnerUI(partners[currentIndex].spriteImage, partners[currentIndex].name, partners[currentIndex].age, playFadeAnim));
        }
    }

    IEnumerator UpdatePartnerUI(Sprite _sprite, string _name, int _age, bool playFadeAnim = true)
    {
        if (playFadeAnim)
        {
            partnerImageUI.DOFade(0, 0.6f);
            partnerAgeUI.DOFade(0, 0.6f);
            partnerNameUI.DOFade(0, 0.6f);
            // Waits slightly longer than the 0.6 s fade so the content swaps only once the UI is
            // invisible.
            yield return new WaitForSeconds(0.7f);
        }

        partnerNameUI.text = _name;
        partnerAgeUI.text = _age.ToString();
        partnerImageUI.sprite = _sprite;


        if (playFadeAnim)
        {
            // A zero-second wait still yields, so the fade-in starts on a later frame.
            yield return new WaitForSeconds(0f);

            partnerImageUI.DOFade(1, 0.6f);
            partnerAgeUI.DOFade(1, 0.6f);
            partnerNameUI.DOFade(1, 0.6f);
        }
    }

    public void Next()
    {
        // Wraps around: with three partners, Next from index 2 goes to 0, and Previous from 0 goes
        // to 2.
        if (currentIndex < partners.Length - 1)
        {
            currentIndex++;
            SelectPartner(currentIndex, playFadeAnim);
        }
        else if (currentIndex == partners.Length - 1)
        {
            currentIndex = 0;
            SelectPartner(currentIndex, playFadeAnim);
        }
    }

    public void Previous()
    {
        if (currentIndex > 0)
        {
            currentIndex--;
            SelectPartner(currentIndex, playFadeAnim);
        }
        else if (currentIndex == 0)
        {
            currentIndex = partners.Length - 1;
            SelectPartner(currentIndex, playFadeAnim);
        }
    }

    public void SelectIt()
    {
        // Saves the index currently shown, then moves the garage to environment selection.
        PlayerPrefs.SetInt(ConstantIdentifiers.Selected_Partner, currentIndex);
        PlayerPrefs.Save();

        GarageController.Instance.ShowEnviromentSelPanel();
    }
}
