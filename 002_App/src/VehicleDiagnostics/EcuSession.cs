/*
 * Binds nine text control groups to the fields of an attached ProjectView. Each group's Action
 * handler copies the new text into the matching property or setter, then raises ObjectChanged with
 * this session as sender. The constructor creates the groups and wires their handlers, and
 * AttachTo supplies the target, so AttachTo must run before any group fires an Action.
 */
using System;
using System.Windows.Forms;
using LinkedTextControls;

namespace VehicleDiagnostics
{
    public class EcuSession : Controllers.IController<ProjectData.ProjectView>
    {
        /// <summary>
        /// Held as object and cast back in Controlled. It stays null until AttachTo runs, so a
        /// handler firing before then throws a NullReferenceException on its Controlled call.
        /// </summary>
        object controlled;
        /// <summary>
        /// Backing delegate for ObjectChanged. The handlers test it for null, so an edit with no
        /// subscribers only updates the view.
        /// </summary>
        EventHandler changed;
        bool enabled;
        ControlGroup diagnosticsSlot;
        ControlGroup serviceSlot;
        ControlGroup primarySlot;
        ControlGroup auxSlot;

        public bool Enabled { get => enabled; set => enabled = value; }

        public void AttachTo(ProjectData.ProjectView a)
        {
            controlled = a;
        }

        /// <summary>
        /// The cast cannot fail, because AttachTo is the only writer and accepts only a
        /// ProjectView. Before attachment it yields null.
        /// </summary>
        public ProjectData.ProjectView Controlled { get => (ProjectData.ProjectView)controlled; }

        public ControlGroup Customer { get; private set; }

        public ControlGroup CarBrand { get; private set; }

        public ControlGroup CarModel { get; private set; }

        public ControlGroup GetDiagnosticsSlot()
        {
            return diagnosticsSlot;
        }

        private void SetDiagnosticsSlot(ControlGroup a)
        {
            diagnosticsSlot = a;
        }

        public ControlGroup GetServiceSlot()
        {
            return serviceSlot;
        }

        private void SetServiceSlot(ControlGroup a)
        {
            serviceSlot = a;
        }

        public ControlGroup EcuBrand { get; private set; }

        public ControlGroup GetPrimarySlot()
        {
            return primarySlot;
        }

        private void SetPrimarySlot(ControlGroup a)
        {
            primarySlot = a;
        }

        public ControlGroup EcuPartNumber { get; private set; }

        public ControlGroup GetAuxSlot()
        {
            return auxSlot;
        }

        private void SetAuxSlot(ControlGroup a)
        {
            auxSlot = a;
        }

        public EcuSession()
        {
            this.Customer = new ControlGroup();
            Customer.Action += this.OnCustomerChanged;
            this.CarBrand = new ControlGroup();
            CarBrand.Action += this.OnCarBrandChanged;
            this.CarModel = new ControlGroup();
            CarModel.Action += this.OnCarModelChanged;
            // The slots are set through private setters, so callers can read them but only the
            // constructor assigns them. The diagnostics slot feeds the chassis value, the service
            // slot the engine name, the primary slot the ECU type and the aux slot the ECU
            // software number.
            this.SetDiagnosticsSlot(new ControlGroup());
            this.GetDiagnosticsSlot().Action += this.OnCarChassisChanged;
            this.SetServiceSlot(new ControlGroup());
            this.GetServiceSlot().Action += this.OnEngineNameChanged;
            this.EcuBrand = new ControlGroup();
            EcuBrand.Action += this.OnEcuBrandChanged;
            this.SetPrimarySlot(new ControlGroup());
            this.GetPrimarySlot().Action += this.OnEcuTypeChanged;
            this.EcuPartNumber = new ControlGroup();
            EcuPartNumber.Action += this.OnEcuPartNumberChanged;
            this.SetAuxSlot(new ControlGroup());
            this.GetAuxSlot().Action += this.OnEcuSoftwareNumberChanged;
        }

        /// <summary>
        /// Every handler writes the new text into the view before notifying. Subscribers that read
        /// Controlled during ObjectChanged therefore already see the updated value.
        /// </summary>
        private void OnEcuSoftwareNumberChanged(TextChangedArgs a)
        {
            Controlled.SetEcuSoftwareNumber(a.Text);
            // The event arguments are passed as null, so subscribers must not rely on the second
            // parameter.
            if (changed != null) changed(this, null);
        }

        private void OnEcuPartNumberChanged(TextChangedArgs a)
        {
            Controlled.EcuPartNumber = a.Text;
            if (changed != null) changed(this, null);
        }

        private void OnEcuTypeChanged(TextChangedArgs a)
        {
            Controlled.SetEcuType(a.Text);
            if (changed != null) changed(this, null);
        }

        private void OnEcuBrandChanged(TextChangedArgs a)
        {
            Controlled.EcuBrand = a.Text;
            if (changed != null) changed(this, null);
        }

        private void OnEngineNameChanged(TextChangedArgs a)
        {
            Controlled.SetEngineName(a.Text);
            if (changed != null) changed(this, null);
        }

        private void OnCarChassisChanged(TextChangedArgs a)
        {
            Controlled.SetCarChassis(a.Text);
            if (changed != null) changed(this, null);
        }

        private void OnCarModelChanged(TextChangedArgs a)
        {
            Controlled.CarModel = a.Text;
            if (changed != null) changed(this, null);
        }

        private void OnCarBrandChanged(TextChangedArgs a)
        {
            Controlled.CarBrand = a.Text;
            if (changed != null) changed(this, null);
        }

        private void OnCustomerChanged(TextChangedArgs a)
        {
            Controlled.Customer = a.Text;
            if (changed != null) changed(this, null);
        }

        /// <summary>
        /// The custom accessors forward to the changed field so the handlers can invoke it
        /// directly. Adding the same handler twice makes it run twice per edit.
        /// </summary>
        public event EventHandler ObjectChanged
        {
            add { changed += value; }
            remove { changed -= value; }
        }
    }

}
