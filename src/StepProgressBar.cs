using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class StepProgressBar : Singleton<StepProgressBar>
{

    //Active and inactive step colors

    public Color inactive;
    public Color active;

    //Step Prefab

    [Space()]
    public RectTransform prefab;

    private RectTransform[] steps;

    void Start()
    {
        // Markers read 1 to 9 while the indices run from 0 to 8.
        GenerateSteps(9);
        SetActiveStep(0);
    }

    //Generate steps <amount> steps by instantiation <prefab>.
    //Note: previous steps will not be destroyed

    public void GenerateSteps(int amount)
    {
        steps = new RectTransform[amount];

        for (int i = 0; i < amount; i++)
        {
            RectTransform _step =  Instantiate(prefab);

            // Passing false keeps the prefab's local layout values, so each copy sits beside the
            // template under the same parent.
            _step.SetParent(prefab.parent, false);

            _step.GetComponentInChildren<Text>().text = (i + 1).ToString();
            _step.gameObject.SetActive(true);
            steps[i] = _step;
        }
    }

    //Display one step as active and the others as inactive
    //The step at index <num> is colored as active
    //Example: SetActiveStep(4) will display the fifth step as active
    public void SetActiveStep(int num)
    {
        for (int i = 0; i < steps.Length; i++)
        {
            // Only the first Image in each step's children is recoloured, so the marker graphic
            // must come before any other Image in the hierarchy.
            Image img = steps[i].GetComponentInChildren<Image>();
            // A num outside 0..amount-1 leaves every step inactive.
            Color toProceed = (i == num) ? active : inactive;
            
            //Finish any color animation still running on this step
            DOTween.Complete(img);

            //Animate color change
            DOTween.To(() => img.color, (Color clr) => img.color = clr, toProceed, 0.5f).SetTarget(img);
        }
    }
}
