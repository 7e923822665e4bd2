/*
 * Keeps a set of clickable controls in step: when any member raises its enabled or visible change,
 * that member's new value is copied to every member of the group. Clicks on any member are passed
 * on through the Action event with the clicked control as sender. AddControl subscribes to a
 * control's three events, and RemoveControl unsubscribes them before dropping it from the list.
 */
using System;

using System.Collections.Generic;
using SyncedControlGroups;
using ClickableControls;

namespace Controls2
{
public class ControlGroup : ControlListBase<IClickable >

{


    readonly List<IClickable > controls;
        public event App.Delegates.SenderEventHandler<IClickable > Action;

    public ControlGroup() 
	{

        controls = new List<IClickable >() ;

	}

	/// <summary>
	/// Fires Action with a null sender, unlike OnControlClick, which passes the clicked control.
	/// </summary>
	public void RaiseAction() 
	{

        if (Action != null ) 
		Action(null) ;

	}

	        public bool GetAllEnabled ()
{
// Reads only the first control, so an empty group throws ArgumentOutOfRangeException here and in
// GetAllVisible.
return controls [0 ].Enabled ;
}
        public void SetAllEnabled (bool value )
{
ApplyEnabled (value );
}
        public bool GetAllVisible ()
{
return controls [0 ].Visible ;
}
        public void SetAllVisible (bool value )
{
ApplyVisible (value );
}
void ApplyEnabled(bool value)
{

    // Members that already match are skipped, so the control whose change triggered this is not
    // written again.
    foreach ( var control in controls ) 

    if( control.Enabled != value ){ control.Enabled = value ; }

}

private void ApplyVisible (bool value) 
{
       foreach ( var control in controls ) 
       if( control.Visible != value ){ control.Visible = value ; }
}




	public void AddControl (IClickable  control)
{
	control.EnabledChanged += OnControlEnabledChanged ;
	control.Click += OnControlClick ;
	control.VisibleChanged += OnControlVisibleChanged ;
	controls.Add (control );
}

private void OnControlVisibleChanged (object sender, EventArgs args) {
        this.ApplyVisible (( sender as IClickable ).Visible );
}
  	private void OnControlEnabledChanged (object sender, EventArgs args) {
        this.ApplyEnabled (( sender as IClickable ).Enabled );
}
	private void OnControlClick (object sender, EventArgs args) 
	{

        if( Action != null ) 
        Action (sender as IClickable ) ;


	}
        public void RemoveControl (IClickable  control)
{
        control.Click -= OnControlClick ;
        control.EnabledChanged -= OnControlEnabledChanged ;
        control.VisibleChanged -= OnControlVisibleChanged ;
controls.Remove (control );
}
}
}
