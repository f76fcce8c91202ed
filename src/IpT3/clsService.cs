using System.Collections;

namespace IpT3
{
    /// <summary>
    /// This is a template class who allows to define service to prepare
    /// firewall for typical standart service .
    /// Templates are stored statically in ServiceComplition Class
    /// </summary>
    public class clsService : IService
    {
        private string _sname ;
        private string _name;
        private Hashtable _ports ;

        public clsService()
        {
            _ports = new Hashtable();
            _name = "";
        }

        public string ServiceName
        {
            get { return _sname ; }
            set { _sname = value; }
        }

        public Hashtable Ports
        {
            get { return _ports; }
            set { _ports = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
