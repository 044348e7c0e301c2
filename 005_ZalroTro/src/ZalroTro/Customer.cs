/*
 * Holds one customer's contact and address fields and moves them between a database row and a
 * fixed binary layout: Id as Int32, then ten length-prefixed strings in field order. The binary
 * constructor and SerializeOut must list fields in the same order. Because SerializeOut writes
 * nulls as empty strings, a round trip turns null fields into empty ones.
 */
using System.Data;
using System.IO;
using ZalroTro.Data;

namespace ZalroTro
{
    public class Customer
    {
        public int Id;
        public string Email;
        public string FirstName;
        public string LastName;
        public string Company;
        public string Address1;
        public string Address2;
        public string City;
        public string State;
        public string Zip;
        public string Country;

        /// <summary>
        /// i is the column where the customer's data starts in a row shared with other data;
        /// ITALicense passes the index just past its own columns. Email and Country are read by
        /// column name, so they do not advance i.
        /// </summary>
        public Customer(DataRow dr, int i)
        {
            this.Id = DBBase.GetInt(dr, i++);
            this.Email = DBBase.GetString(dr, "Email");
            this.FirstName = DBBase.GetString(dr, i++);
            // LastName is not taken from the row and is always empty for customers built here.
            this.LastName = "";
            this.Company = DBBase.GetString(dr, i++);
            this.Address1 = DBBase.GetString(dr, i++);
            this.Address2 = DBBase.GetString(dr, i++);
            this.City = DBBase.GetString(dr, i++);
            this.State = DBBase.GetString(dr, i++);
            this.Zip = DBBase.GetString(dr, i++);
            this.Country = DBBase.GetString(dr, "Country");
        }

        public Customer(BinaryReader br)
        {
            Id = br.ReadInt32();
            Email = br.ReadString();
            FirstName = br.ReadString();
            LastName = br.ReadString();
            Company = br.ReadString();
            Address1 = br.ReadString();
            Address2 = br.ReadString();
            City = br.ReadString();
            State = br.ReadString();
            Zip = br.ReadString();
            Country = br.ReadString();
        }

        public void SerializeOut(BinaryWriter bw)
        {
            bw.Write(Id);
            bw.WriteString(Email);
            bw.WriteString(FirstName);
            bw.WriteString(LastName);
            bw.WriteString(Company);
            bw.WriteString(Address1);
            bw.WriteString(Address2);
            bw.WriteString(City);
            bw.WriteString(State);
            bw.WriteString(Zip);
            bw.WriteString(Country);
        }
    }
}
