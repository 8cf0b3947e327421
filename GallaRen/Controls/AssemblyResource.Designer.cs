namespace Controls
{
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
  internal class AssemblyResource
  {
    private static global::System.Resources.ResourceManager resourceMan;
    private static global::System.Globalization.CultureInfo resourceCulture;

    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal AssemblyResource()
    { }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Resources.ResourceManager ResourceManager
    {
      get
      {
        if (ReferenceEquals(resourceMan, null))
        {
          resourceMan = new global::System.Resources.ResourceManager("Controls.AssemblyResource", typeof(AssemblyResource).Assembly);
        }
        return resourceMan;
      }
    }
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    internal static global::System.Globalization.CultureInfo Culture
    {
      get
      {
        return resourceCulture;
      }
      set
      {
        resourceCulture = value;
      }
    }
    internal static string GallaRenGameFormFooter_User
    {
      get
      {
        return ResourceManager.GetString("GallaRenGameFormFooter.User", resourceCulture);
      }
    }
    internal static string CsDataGrid_DeleteGridLine1
    {
      get
      {
        return ResourceManager.GetString("CsDataGrid.DeleteGridLine1", resourceCulture);
      }
    }
    internal static string CsDataGrid_DeleteGridLine2
    {
      get
      {
        return ResourceManager.GetString("CsDataGrid.DeleteGridLine2", resourceCulture);
      }
    }
    internal static string CsDataGrid_DeleteGridLineTitle
    {
      get
      {
        return ResourceManager.GetString("CsDataGrid.DeleteGridLineTitle", resourceCulture);
      }
    }
    internal static string CsPwdDlg_WrongPwd
    {
      get
      {
        return ResourceManager.GetString("CsPwdDlg.WrongPwd", resourceCulture);
      }
    }
    internal static string CsPwdDlg_WrongPwdMsgTitle
    {
      get
      {
        return ResourceManager.GetString("CsPwdDlg.WrongPwdMsgTitle", resourceCulture);
      }
    }
    internal static string CsStatisticDlg_AllGamesPlayNum
    {
      get
      {
        return ResourceManager.GetString("CsStatisticDlg.AllGamesPlayNum", resourceCulture);
      }
    }
    internal static string CsStatisticDlg_AllGamesPlayTime
    {
      get
      {
        return ResourceManager.GetString("CsStatisticDlg.AllGamesPlayTime", resourceCulture);
      }
    }
    internal static string CsStatisticDlg_CollectionDaily
    {
      get
      {
        return ResourceManager.GetString("CsStatisticDlg.CollectionDaily", resourceCulture);
      }
    }
    internal static string CsStatisticDlg_CollectionDailyMax
    {
      get
      {
        return ResourceManager.GetString("CsStatisticDlg.CollectionDailyMax", resourceCulture);
      }
    }
    internal static string CsStatisticDlg_CollectionMonthly
    {
      get
      {
        return ResourceManager.GetString("CsStatisticDlg.CollectionMonthly", resourceCulture);
      }
    }
    internal static string CsStatisticDlg_CollectionWeekly
    {
      get
      {
        return ResourceManager.GetString("CsStatisticDlg.CollectionWeekly", resourceCulture);
      }
    }
    internal static string CsStatisticDlg_Development
    {
      get
      {
        return ResourceManager.GetString("CsStatisticDlg_Development", resourceCulture);
      }
    }
    internal static string CsStatisticDlg_Points
    {
      get
      {
        return ResourceManager.GetString("CsStatisticDlg_Points", resourceCulture);
      }
    }
    internal static string CsStatisticDlg_SingleResults
    {
      get
      {
        return ResourceManager.GetString("CsStatisticDlg.SingleResults", resourceCulture);
      }
    }
    internal static string CsStatisticDlg_Time
    {
      get
      {
        return ResourceManager.GetString("CsStatisticDlg.Time", resourceCulture);
      }
    }
    internal static string CsStatisticDlg_Title
    {
      get
      {
        return ResourceManager.GetString("CsStatisticDlg.Title", resourceCulture);
      }
    }
    internal static string CsTimeLimitDlg_TitleApplication
    {
      get
      {
        return ResourceManager.GetString("CsTimeLimitDlg.TitleApplication", resourceCulture);
      }
    }
    internal static string CsTimeLimitDlg_TitleUnit
    {
      get
      {
        return ResourceManager.GetString("CsTimeLimitDlg.TitleUnit", resourceCulture);
      }
    }
    internal static string CsTimeOverDlg_AppEnd
    {
      get
      {
        return ResourceManager.GetString("CsTimeOverDlg.AppEnd", resourceCulture);
      }
    }
    internal static string CsTimeOverDlg_UnitEnd
    {
      get
      {
        return ResourceManager.GetString("CsTimeOverDlg.UnitEnd", resourceCulture);
      }
    }
    internal static string CsTimeSpanSelector_Complete
    {
      get
      {
        return ResourceManager.GetString("CsTimeSpanSelector.Complete", resourceCulture);
      }
    }
    internal static string CsTimeSpanSelector_Last2Weeks
    {
      get
      {
        return ResourceManager.GetString("CsTimeSpanSelector.Last2Weeks", resourceCulture);
      }
    }
    internal static string CsTimeSpanSelector_Last3Month
    {
      get
      {
        return ResourceManager.GetString("CsTimeSpanSelector.Last3Month", resourceCulture);
      }
    }
    internal static string CsTimeSpanSelector_LastHalfYear
    {
      get
      {
        return ResourceManager.GetString("CsTimeSpanSelector.LastHalfYear", resourceCulture);
      }
    }
    internal static string CsTimeSpanSelector_LastMonth
    {
      get
      {
        return ResourceManager.GetString("CsTimeSpanSelector.LastMonth", resourceCulture);
      }
    }
    internal static string CsTimeSpanSelector_LastWeek
    {
      get
      {
        return ResourceManager.GetString("CsTimeSpanSelector.LastWeek", resourceCulture);
      }
    }
    internal static string CsTimeSpanSelector_LastYear
    {
      get
      {
        return ResourceManager.GetString("CsTimeSpanSelector.LastYear", resourceCulture);
      }
    }
    internal static string CsTimeSpanSelector_Today
    {
      get
      {
        return ResourceManager.GetString("CsTimeSpanSelector.Today", resourceCulture);
      }
    }
    internal static string CsUserDlg_DeleteUserText1
    {
      get
      {
        return ResourceManager.GetString("CsUserDlg.DeleteUserText1", resourceCulture);
      }
    }
    internal static string CsUserDlg_DeleteUserText2
    {
      get
      {
        return ResourceManager.GetString("CsUserDlg.DeleteUserText2", resourceCulture);
      }
    }
    internal static string CsUserDlg_DeleteUserTitle
    {
      get
      {
        return ResourceManager.GetString("CsUserDlg.DeleteUserTitle", resourceCulture);
      }
    }
    internal static string CsUserDlg_SelectUserTitle
    {
      get
      {
        return ResourceManager.GetString("CsUserDlg.SelectUserTitle", resourceCulture);
      }
    }
    internal static string HighscoreDlg_HeaderText
    {
      get
      {
        return ResourceManager.GetString("HighscoreDlg.HeaderText", resourceCulture);
      }
    }
    internal static string InsertUser_Header2
    {
      get
      {
        return ResourceManager.GetString("InsertUser.Header2", resourceCulture);
      }
    }
    internal static string PlayResultTime_Minute
    {
      get
      {
        return ResourceManager.GetString("PlayResultTime.Minute", resourceCulture);
      }
    }
    internal static string PlayResultTime_Second
    {
      get
      {
        return ResourceManager.GetString("PlayResultTime.Second", resourceCulture);
      }
    }
    internal static string ShortDateFormat
    {
      get
      {
        return ResourceManager.GetString("ShortDateFormat", resourceCulture);
      }
    }
  }
}
