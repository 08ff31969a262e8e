/*
 * Nothing here runs: the class only declares public fields, plain GameObjects where the object
 * alone is needed and typed NGUI components (toggles, inputs, sliders, labels, sprites, tables,
 * buttons) where a widget's own members are needed.
 */
namespace Game.UI
{
	using Assets.Scripts.Shared.Engine.UI;
	using UnityEngine;

	/// <summary>
	/// Holds references to the settings screen's widgets, assigned in the prefab; SettingsViewController gives
	/// them their behaviour.
	/// </summary>
	public class SettingsView : ViewBase
	{
		public GameObject overlay, btnBack, settingsAndroid, settingsIOS, tabsStorage, blockedWidget;

		public UIToggle profileTab, supportTab, gameOptionsTab;

		public GameObject profileTabCore, supportTabCore, gameOptionsTabCore;

		public UITable TabsCoreTable, InputFieldsTable;

		public UIInput emailInputField, userNameInputField;

		public GameObject userNameRequiredField, emailNameRequiredField, btnReportIssue, btnContactSupport;

		public UI2DSprite avatar;

		public UIButton btnRestorePurchases, btnUploadContent, btnStopNAtivePlayer;

		public UILabel RestorePurchasesLabel, StopTrackLabel, PlaylistLabel, labelCurrentLangName;

		public GameObject btnSyncPackages, btnShowPlayList, btnNextSong, btnPrevSong, btnRateUs, btnPrevLang, btnNextLang;

		public UISprite stopBtnSprite;

		public UIWidget NativeIosMediaPickerViewContoller;

		public UISlider sliderSound, sliderMusic;

		public UIToggle btnStickingOn, btnStickingOff;
	}
}
