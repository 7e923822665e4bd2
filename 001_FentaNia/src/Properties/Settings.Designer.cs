namespace FentaNia.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<LayoutRoot xmlns:xsi=\"http://www.w" +
            "3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Root" +
            "Panel Orientation=\"Horizontal\">\r\n    <LayoutDocumentPaneGroup Orientation=\"Horizo" +
            "ntal\">\r\n      <LayoutDocumentPane>\r\n        <LayoutDocument Title=\"Document 1\"" +
            " IsSelected=\"True\" ContentId=\"document\" FloatingLeft=\"167\" FloatingTop=\"237\" Float" +
            "ingWidth=\"327\" FloatingHeight=\"291\" LastActivationTimeStamp=\"09/03/2012 15:42:16\" /" +
            ">\r\n      </LayoutDocumentPane>\r\n    </LayoutDocumentPaneGroup>\r\n    <LayoutAnch" +
            "orablePaneGroup Orientation=\"Vertical\" DockWidth=\"120\">\r\n      <LayoutAnchorablePa" +
            "ne DockWidth=\"120\" FloatingWidth=\"132\" FloatingHeight=\"291\" FloatingLeft=\"455\" Float" +
            "ingTop=\"248\">\r\n        <LayoutAnchorable CanHide=\"False\" AutoHideMinWidth=\"100\" Auto" +
            "HideMinHeight=\"100\" Title=\"WinForms Window\" IsSelected=\"True\" ContentId=\"toolWindow3" +
            "\" FloatingLeft=\"455\" FloatingTop=\"248\" FloatingWidth=\"132\" FloatingHeight=\"291\" CanCl" +
            "ose=\"False\" LastActivationTimeStamp=\"09/03/2012 15:41:54\" />\r\n      </LayoutAnchora" +
            "blePane>\r\n      <LayoutAnchorablePaneGroup Orientation=\"Horizontal\" FloatingWidth=\"" +
            "150\" FloatingHeight=\"143\" FloatingLeft=\"433\" FloatingTop=\"280\">\r\n        <LayoutAnc" +
            "horablePane FloatingWidth=\"150\" FloatingHeight=\"143\" FloatingLeft=\"433\" FloatingTop=\"2" +
            "80\">\r\n          <LayoutAnchorable AutoHideMinWidth=\"100\" AutoHideMinHeight=\"100\" Tit" +
            "le=\"Tool Window 2\" IsSelected=\"True\" ContentId=\"toolWindow2\" FloatingLeft=\"433\" Floa" +
            "tingTop=\"280\" FloatingWidth=\"150\" FloatingHeight=\"143\" LastActivationTimeStamp=\"09/03" +
            "/2012 15:41:56\" />\r\n        </LayoutAnchorablePane>\r\n      </LayoutAnchorablePaneGr" +
            "oup>\r\n    </LayoutAnchorablePaneGroup>\r\n    <LayoutAnchorablePane Id=\"5684e345-b25d-4" +
            "34f-912d-2392e7762d97\" DockWidth=\"138\" FloatingWidth=\"150\" FloatingHeight=\"143\" Floa" +
            "tingLeft=\"472\" FloatingTop=\"243\">\r\n      <LayoutAnchorable AutoHideMinWidth=\"100\" Auto" +
            "HideMinHeight=\"100\" Title=\"Tool Window 1\" IsSelected=\"True\" ContentId=\"toolWindow1\" Flo" +
            "atingLeft=\"472\" FloatingTop=\"243\" FloatingWidth=\"150\" FloatingHeight=\"143\" LastActivat" +
            "ionTimeStamp=\"09/03/2012 15:41:57\" />\r\n    </LayoutAnchorablePane>\r\n  </RootPanel>" +
            "\r\n  <TopSide />\r\n  <RightSide />\r\n  <LeftSide>\r\n    <LayoutAnchorGroup>\r\n   " +
            "   <LayoutAnchorable AutoHideMinWidth=\"300\" AutoHideMinHeight=\"100\" Title=\"AutoHide1 " +
            "Content\" ContentId=\"AutoHide1Content\" />\r\n      <LayoutAnchorable AutoHideMinWidth=\"" +
            "100\" AutoHideMinHeight=\"100\" Title=\"AutoHide2 Content\" ContentId=\"AutoHide2Content" +
            "\" />\r\n    </LayoutAnchorGroup>\r\n  </LeftSide>\r\n  <BottomSide />\r\n  <FloatingWind" +
            "ows />\r\n  <Hidden />\r\n</LayoutRoot>\r\n")]
        public string DefaultLayout {
            get {
                return ((string)(this["DefaultLayout"]));
            }
            set {
                this["DefaultLayout"] = value;
            }
        }
    }
}
