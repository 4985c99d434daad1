/*
 * Runs a birthday picker with scrollable month, day and year grids and decides from it whether the
 * player meets a minimum age. Show does nothing once an earlier check has passed; otherwise it
 * opens the window, and ResetDate rebuilds every grid. Month and year clicks call
 * UpdateDaysInMonth, which clamps the chosen day and rebuilds the day grid only when the month
 * length changes. SubmitButtonClicked compares the computed age with AgeGateCountryData's
 * threshold and sets an opt-out flag. It then either stores success and hides or takes the close
 * path.
 */
using UnityEngine; 
using System; 

public class AgeGate : MonoSingleton<AgeGate> {

	/// <summary>
	/// Used for each month label's line width, the highlight's x scale and the button collider
	/// size.
	/// </summary>
	private const int MONTH_BUTTON_SIZE = 165;

	// current calendar year restrictions to limit UI lengths. 
	private const uint MIN_CURRENT_YEAR = 2013;

	//each calendar year can go back 113 years. 2013 means you can pick 1900-2013 as your birthday. 
	private const uint MIN_YEAR = 1900;


	public UIGrid MonthGrid;
	public UIGrid DayGrid;
	public UIGrid YearGrid;
	public UIDraggablePanel DaysDragPanel;
	public UIDraggablePanel MonthsDragPanel;
	public UIDraggablePanel YearsDragPanel;	
	public UILabel Title;
	public GameObject Window;

	public AgeGateButton AgeGateButtonPrefab;

	public enum Month {
		JANUARY = 1,
		FEBRUARY,
		MARCH,
		APRIL,
		MAY,
		JUNE,
		JULY,
		AUGUST,
		SEPTEMBER,
		OCTOBER,
		NOVEMBER,
		DECEMBER
	};

	/// <summary>
	/// Holds the day count the day grid was last built for.
	/// </summary>
	private uint m_daysInMonth;
	private uint m_currentYear = MIN_CURRENT_YEAR;
	  
	private AgeGateButton m_selectedDayButton;
	private AgeGateButton m_selectedMonthButton;
	private AgeGateButton m_selectedYearButton;
	private Month m_selectedMonth = Month.JANUARY;
	private uint m_selectedDay = 1;
	private uint m_selectedYear = MIN_CURRENT_YEAR;

	void Start () {
		Title.text = StringTables.AgeGate["AGE_GATE_TITLE"];
		AgeGateCountryData.GetAgeFromIPGeoLocation();	
	}

	private uint GetDaysInMonth(Month month, uint year) {
		switch (month) {
		case Month.JANUARY:
		case Month.MARCH:
		case Month.MAY:
		case Month.JULY:
		case Month.AUGUST:
		case Month.OCTOBER:
		case Month.DECEMBER:
		{
			uint amount = 31;
			return amount;
		}
		case Month.APRIL:
		case Month.JUNE:
		case Month.SEPTEMBER:
		case Month.NOVEMBER:
		{
			uint amount = 30;
			return amount;
		}
		case Month.FEBRUARY:
		{
			uint leapYearAmount = 29;
			uint notLeapYearAmount = 28;
			return IsLeapYear(year) ? leapYearAmount : notLeapYearAmount;
		}
		// Only a value outside the twelve months lands here, such as a raw id cast in
		// OnClickMonth, and it gets 30 days.
		default:
		{
			uint amount = 30;
			return amount;
		}
		}
	}

	private bool IsLeapYear(uint year) {
		// Multiples of 400 are leap years, other multiples of 100 are not, and other multiples of
		// 4 are. February gets 29 days only in leap years.
		if (year % 400 == 0) {
			return true;
		} else if (year % 100 == 0) {
			return false;
		} else if (year % 4 == 0) {
			return true;
		}
		
		return false;
	}

	public void UpdateDaysInMonth() {
		uint daysInMonth = GetDaysInMonth(m_selectedMonth, m_selectedYear);
		// When the length is unchanged nothing is rebuilt, so switching between two 31-day months
		// keeps the day grid as it is.
		if (daysInMonth != m_daysInMonth) {
			m_daysInMonth = daysInMonth;
			
			// if the currently selected day doesn't exist in this month,
			// reset the currently selected day to the last day of this month
			if (m_selectedDay > m_daysInMonth) {
				m_selectedDay = m_daysInMonth;
				// The old highlight is dropped, because the rebuilt grid highlights the button
				// that matches the clamped day.
				if (m_selectedDayButton != null) {
					m_selectedDayButton.UnhighlightButton();
					m_selectedDayButton = null;
				}
			}

			PopulateDays();
		}
	}

	public void PopulateDays() {
		// Only the array's length matters: each button's id and text come from its index, so index
		// 0 is day 1.
		uint[] dailyAmounts = new uint[m_daysInMonth];
		
		Action<AgeGateButton, uint, int> setListItemData = (instance, garbage, index) => {
			instance.ButtonID = (uint)(index + 1);
			instance.Text.text = instance.ButtonID.ToString();
			instance.OnClickButton = OnClickDay;
			instance.DragPanelContents.draggablePanel = DaysDragPanel;
			
			if (instance.ButtonID == m_selectedDay) {
				m_selectedDayButton = instance;
				m_selectedDayButton.HighlightButton();
			}
		};
		
		DkUtil.PopulateGrid<uint, AgeGateButton>(DayGrid.transform, AgeGateButtonPrefab, dailyAmounts, setListItemData);
		DayGrid.Reposition();
		
		if (m_selectedDayButton != null) {
			m_selectedDayButton.CenterParent();
		}
	}

	public void PopulateYears() {
		// There is one slot per year from MIN_YEAR to the current year inclusive, newest first.
		// Index 0 is the current year, and a current year of MIN_YEAR + 10 gives 11 buttons ending
		// at MIN_YEAR.
		uint[] starterPackIds = new uint[(this.m_currentYear - MIN_YEAR + 1)];
		
		Action<AgeGateButton, uint, int> setListItemData = (instance, garbage, index) => {
			instance.ButtonID = (uint)(this.m_currentYear - index);
			instance.Text.text = instance.ButtonID.ToString();
			instance.OnClickButton = OnClickYear;
			instance.DragPanelContents.draggablePanel = YearsDragPanel;
			
			if (instance.ButtonID == m_selectedYear) {
				m_selectedYearButton = instance;
				m_selectedYearButton.HighlightButton();
			}
			
		};
		
		DkUtil.PopulateGrid<uint, AgeGateButton>(YearGrid.transform, AgeGateButtonPrefab, starterPackIds, setListItemData);
		YearGrid.Reposition();
		
		if (m_selectedYearButton != null) {
			m_selectedYearButton.CenterParent();
		}
	}

	public void PopulateMonths() {
		// Creates one button per Month value, with the id set to the month number from 1 to 12 and
		// the text looked up by "AGE_GATE_MONTH_" plus the enum name.
		Month[] monthValues = (Month[])Enum.GetValues(typeof(Month));
		
		Action<AgeGateButton, Month, int> setListItemData = (instance, month, index) => {
			instance.ButtonID = (uint)month;
			instance.Text.text = StringTables.AgeGate["AGE_GATE_MONTH_" + month.ToString()];
			instance.OnClickButton = OnClickMonth;
			instance.DragPanelContents.draggablePanel = MonthsDragPanel;
			instance.Text.lineWidth = MONTH_BUTTON_SIZE;
			Vector3 scale = instance.Highlight.gameObject.transform.localScale;
			scale.x = MONTH_BUTTON_SIZE;
			instance.Highlight.gameObject.transform.localScale = scale;
			instance.collider.size = scale;
			
			if (instance.ButtonID == (uint)m_selectedMonth) {
				m_selectedMonthButton = instance;
				m_selectedMonthButton.HighlightButton();
			}
		};
		
		DkUtil.PopulateGrid<Month, AgeGateButton>(MonthGrid.transform, AgeGateButtonPrefab, monthValues, setListItemData);
		MonthGrid.Reposition();
		
		if (m_selectedMonthButton != null) {
			m_selectedMonthButton.CenterParent();
		}
	}

	public void OnClickMonth(AgeGateButton button, uint monthId) {
		// uint.MaxValue ids and clicks on the already selected value are ignored, and OnClickYear
		// and OnClickDay follow the same rule.
		if (monthId == uint.MaxValue || (uint)m_selectedMonth == monthId) {
			return;
		}
		
		m_selectedMonth = (Month)monthId;
		
		if (m_selectedMonthButton != null) {
			m_selectedMonthButton.UnhighlightButton();
		}
		
		m_selectedMonthButton = button;
		
		// calculate days in month - this will also update days UI
		UpdateDaysInMonth();        
	}

	public void OnClickYear(AgeGateButton button, uint year) {
		if (year == uint.MaxValue || this.m_selectedYear == year) {
			return;
		}
		
		m_selectedYear = year;
		
		if (m_selectedYearButton != null) {
			m_selectedYearButton.UnhighlightButton();
		}
		
		m_selectedYearButton = button;

		// calculate days in month - this will also update days UI
		UpdateDaysInMonth(); 
	}

	public void OnClickDay(AgeGateButton button, uint day) {
		if (day == uint.MaxValue || m_selectedDay == day) {
			return;
		}
		
		m_selectedDay = (uint)day;
		
		if (m_selectedDayButton != null) {
			m_selectedDayButton.UnhighlightButton();
		}
		
		m_selectedDayButton = button;
	}

	public void SubmitButtonClicked() {
		DateTime currentDateTime = DateTime.UtcNow;
		// The day stays within the selected month's length because UpdateDaysInMonth clamps it
		// after every month or year change. ResetDate starts it at 1.
		DateTime dob = new DateTime((int)m_selectedYear, (int)m_selectedMonth, (int)m_selectedDay, 0, 0, 0, DateTimeKind.Utc);
		bool ageEligible = false;

		TimeSpan diffTime = (currentDateTime - dob);
		// A birth date in the future gives a non-positive span and leaves the player ineligible.
		if (diffTime.TotalHours > 0) {
			// Adding the span to year 1 and taking 1 from the resulting year counts the full years
			// lived. A span just under 18 years lands in year 18 and gives 17.
			DateTime result = (new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc)) + diffTime;
			int yearDifference = result.Year - 1;
			// The threshold is inclusive: an age equal to AgeGateCountryData.Instance.Age passes.
			ageEligible = yearDifference >= AgeGateCountryData.Instance.Age;
		}

		if (PlayHaven.PlayHavenManager.Instance != null) {
			// Players below the threshold are opted out.
			PlayHaven.PlayHavenManager.Instance.OptOutStatus = !ageEligible;
		}
		// Only the year and month of the birth date are recorded.
		NimbleBridge_Tracking.GetComponent().AddCustomSessionValue("ageGateDob", dob.ToString("yyyy-MM"));

		if (ageEligible) {
			// This stored flag makes every later Show call return at once.
			PlayerPrefs.SetInt("age_gate_over_age", 1);
			Hide();
		} else {
			// A failing player takes the same close path as the back key: the window hides, then
			// the guild window opens on the roster or search view.
			OnCloseButtonClicked();
		}
	}

	public void ResetDate() {
		DateTime currentDateTime = DateTime.UtcNow;
		
		// The current year never drops below MIN_CURRENT_YEAR, which bounds the year list, and the
		// selection restarts at day 1 of January of that year.
		m_currentYear = (currentDateTime.Year > MIN_CURRENT_YEAR) ? (uint)currentDateTime.Year : MIN_CURRENT_YEAR;
		m_selectedYear = m_currentYear;
		m_selectedDay = 1;
		m_selectedMonth = Month.JANUARY;
		m_daysInMonth = 0; // reset value to force repopulation

		if (m_selectedDayButton != null) {
			m_selectedDayButton.UnhighlightButton();
		}
		
		if (m_selectedMonthButton != null) {
			m_selectedMonthButton.UnhighlightButton();
		}
		
		if (m_selectedYearButton != null) {
			m_selectedYearButton.UnhighlightButton();
		}
		
		// Days are rebuilt through UpdateDaysInMonth, while months and years are repopulated
		// directly.
		UpdateDaysInMonth();
		PopulateMonths();
		PopulateYears();
	}

	public void Show() {
		if (PlayerPrefs.GetInt("age_gate_over_age", 0) > 0) {
			return;
		}

		// While the window is open, the back key runs OnCloseButtonClicked, and Hide removes that
		// entry for this target.
		BackKeyController.PushNavigationCallback(OnCloseButtonClicked);
		Window.gameObject.SetActive(true);
		ResetDate();
	}

	public bool IsShowing() {
		return Window.gameObject.activeSelf;
	}

	public void Hide() {
		BackKeyController.RemoveAllLastWithTarget(this);
		Window.gameObject.SetActive(false);
	}

	public void OnCloseButtonClicked() {
		Hide();
		if (GameManager.GuildData.IsInGuild()) {
			BuildUIController.ShowGuildWindowView(GuildWindow.SelectorButtonType.ROSTER);
		} else {
			BuildUIController.ShowGuildWindowView(GuildWindow.SelectorButtonType.SEARCH);
		}
	}
}
