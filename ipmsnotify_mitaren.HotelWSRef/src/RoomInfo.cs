namespace ipmsnotify_mitaren.HotelWSRef {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "2.0.50727.4927")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://info.webServ")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public partial class RoomInfo {
        
        private string barcodeField;
        
        private int empField;
        
        private bool empFieldSpecified;
        
        private string empNameField;
        
        private string roomClassNameField;
        
        private string roomNoField;
        
        private int skNumField;
        
        private bool skNumFieldSpecified;
        
        private float skPerPersionField;
        
        private bool skPerPersionFieldSpecified;
        
        private int termField;
        
        private bool termFieldSpecified;
        
        private float totalPriceField;
        
        private bool totalPriceFieldSpecified;
        
        private string wicketNameField;
        
        private int wicketNoField;
        
        private bool wicketNoFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string barcode {
            get {
                return this.barcodeField;
            }
            set {
                this.barcodeField = value;
            }
        }
        
        /// <remarks/>
        public int emp {
            get {
                return this.empField;
            }
            set {
                this.empField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool empSpecified {
            get {
                return this.empFieldSpecified;
            }
            set {
                this.empFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string empName {
            get {
                return this.empNameField;
            }
            set {
                this.empNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string roomClassName {
            get {
                return this.roomClassNameField;
            }
            set {
                this.roomClassNameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string roomNo {
            get {
                return this.roomNoField;
            }
            set {
                this.roomNoField = value;
            }
        }
        
        /// <remarks/>
        public int skNum {
            get {
                return this.skNumField;
            }
            set {
                this.skNumField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool skNumSpecified {
            get {
                return this.skNumFieldSpecified;
            }
            set {
                this.skNumFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public float skPerPersion {
            get {
                return this.skPerPersionField;
            }
            set {
                this.skPerPersionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool skPerPersionSpecified {
            get {
                return this.skPerPersionFieldSpecified;
            }
            set {
                this.skPerPersionFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public int term {
            get {
                return this.termField;
            }
            set {
                this.termField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool termSpecified {
            get {
                return this.termFieldSpecified;
            }
            set {
                this.termFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        public float totalPrice {
            get {
                return this.totalPriceField;
            }
            set {
                this.totalPriceField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool totalPriceSpecified {
            get {
                return this.totalPriceFieldSpecified;
            }
            set {
                this.totalPriceFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string wicketName {
            get {
                return this.wicketNameField;
            }
            set {
                this.wicketNameField = value;
            }
        }
        
        /// <remarks/>
        public int wicketNo {
            get {
                return this.wicketNoField;
            }
            set {
                this.wicketNoField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool wicketNoSpecified {
            get {
                return this.wicketNoFieldSpecified;
            }
            set {
                this.wicketNoFieldSpecified = value;
            }
        }
    }
}
