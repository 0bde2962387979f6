/*
 * Garage pane showing every car. Init creates one GarageCarDisplay per car data and adds it to the
 * scroll list, sizing the list once all are added. Each show refreshes every display.
 */
using UnityEngine;

public class GaragePane : Pane
{
	private CarDataManager carDatas;
	public GarageCarDisplay[] carDisplays;

	public HorizontalScrollList scrollList;
	
	public override void Init()
	{
		scrollList.Init();
		carDatas = DataManager.Instance.carDataManager;
		carDisplays = new GarageCarDisplay[carDatas.Count];
		
		for (int i=0; i<carDatas.Count; i++)
		{
			carDisplays[i] = GarageCarDisplay.Create();
			carDisplays[i].Load(carDatas[i], scrollList);
			
			scrollList.AddElement(carDisplays[i].transform);
		}
		
		base.Init();
		
		scrollList.FitBoundsToLength();	
	}

	protected override void WillShow()
	{
		base.WillShow();
		Refresh ();
	}

	public override void Refresh()
	{
		for (int i=0; i<carDisplays.Length; i++)
		{
			carDisplays[i].Refresh();	
		}
	}	
}
