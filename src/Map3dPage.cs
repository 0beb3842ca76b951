/*
 * Shows the 3D map with the star closed when no star is selected on the map page, and otherwise
 * opens both this page and the selected star's map.
 */
using UnityEngine;

public class Map3dPage : TransitionPage
{
    public override void Show()
    {
        base.Show();

        if (PageSet.GetPage<MapPage>().CurrentStar == null)
        {
            GetComponent<Animator>().Play("Star_ClosedIdle");
        }
        else
        {
            GetComponent<Animator>().Play("Star_OpenIdle");
            Star star = PageSet.GetPage<MapPage>().CurrentStar;
            star.StarMap.GetComponent<Animator>().Play("Star_OpenIdle");
        }
    }

    public override void Hide()
    {
        base.Hide();
    }
}
