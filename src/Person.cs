using System;

/// <summary>
/// A person: the coordinator, the assessed person of a case study or an interviewed person.
/// id is -1 until the server gives one; idlocal is its local row.
/// </summary>
public class Person
{
    public int id = -1;
    public int idlocal;
    public string name = string.Empty;
    public string lastname = string.Empty;
    public string email = string.Empty;
    // false male, true female
    public bool gender;
    public string born = string.Empty;
    public string picture = string.Empty;

    public Person()
    {
    }

    public Person(PersonData d)
    {
        id = Convert.ToInt32(d.Id);
        name = d.Name ?? string.Empty;
        lastname = d.Lastname ?? string.Empty;
        email = d.Email ?? string.Empty;
        gender = d.Gender;
        born = d.Born ?? string.Empty;
        picture = d.Picture ?? string.Empty;
    }

    public PersonData ToData()
    {
        return new PersonData { Id = id, Name = name, Lastname = lastname, Email = email, Gender = gender, Born = born, Picture = picture };
    }

    /// <summary>
    /// Returns the new idlocal without storing it in this object, so the caller has to set idlocal
    /// before calling updateDB.
    /// </summary>
    public int insertDB()
    {
        return LocalDB.Execute("INSERT INTO person (id, name, lastname, email, gender, born, picture) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
            id, name, lastname, email, gender, born, picture);
    }

    public void updateDB()
    {
        // Matches by idlocal; the default 0 matches no row, because AUTOINCREMENT rowids start at
        // 1.
        LocalDB.Execute("UPDATE person SET id = @p0, name = @p1, lastname = @p2, email = @p3, gender = @p4, born = @p5, picture = @p6 WHERE idlocal = @p7",
            id, name, lastname, email, gender, born, picture, idlocal);
    }

    public static Person ReadDB(int idlocal)
    {
        // Throws ArgumentOutOfRangeException when no row has this idlocal, and
        // InvalidCastException when a text column is NULL; gender comes back as 0 or 1.
        object[] r = LocalDB.Query("SELECT id, name, lastname, email, gender, born, picture FROM person WHERE idlocal = @p0", idlocal)[0];
        return new Person
        {
            idlocal = idlocal, id = Convert.ToInt32(r[0]), name = (string)r[1], lastname = (string)r[2], email = (string)r[3],
            gender = Convert.ToInt32(r[4]) != 0, born = (string)r[5], picture = (string)r[6]
        };
    }

    public static void removeAllDB()
    {
        LocalDB.Execute("DELETE FROM person");
    }
}
