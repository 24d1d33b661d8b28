/*
 * Holds one contact record as string properties, from a serial number through name, company,
 * email, job title, web page, addresses, and phone and fax numbers; every property is null until
 * assigned.
 */
using System;
namespace MacMBoxExport
{
    public class ContactsClass
    {
        public ContactsClass()
        {
        }

        public String SNo { get; set; }
        public String FullName { get; set; }
        public String Company { get; set; }
        public String Email { get; set; }
        public String JobTitle { get; set; }
        public String WebPageAddress { get; set; }
        public String BusinessAddress { get; set; }
        public String BusinessPhoneNo { get; set; }
        public String HomePhoneNo { get; set; }
        public String BusinessFaxNo { get; set; }
        public String MobilePhoneNo { get; set; }
        public String HomeAddress { get; set; }
    }
}
