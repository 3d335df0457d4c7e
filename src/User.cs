using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The signed-in professional: credentials, the coordinator person and the case studies.
/// </summary>
public class User
{
    public int id = -1;
    public int idlocal;
    public string email = string.Empty;
    /// <summary>The password's hash (Hash), the only form kept on the device.</summary>
    public string password = string.Empty;
    public Person coordinator = new Person();
    public List<CaseStudy> caseStudies;

    private User()
    {
    }

    /// <summary>
    /// The whole tree from the server's data; caseStudies stays null when the server sent none.
    /// </summary>
    public User(UserData d)
    {
        id = Convert.ToInt32(d.Id);
        email = d.Email;
        password = Hash(d.Email, d.Password);
        coordinator = d.Coordinator != null ? new Person(d.Coordinator) : new Person();
        if (d.CaseStudies != null && d.CaseStudies.Count > 0)
        {
            caseStudies = d.CaseStudies.ConvertAll(c => new CaseStudy(c, email));
        }
    }

    public void insertDB()
    {
        idlocal = LocalDB.Execute("INSERT INTO user (id, email, password, coordinator) VALUES (@p0, @p1, @p2, @p3)", id, email, password, coordinator.idlocal);
    }

    /// <summary>
    /// The form in which a password is kept on the device (database and PlayerPrefs): PBKDF2 with
    /// the email as salt.
    /// </summary>
    public static string Hash(string email, string password)
    {
        return Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(password, Encoding.UTF8.GetBytes(email), 100000, HashAlgorithmName.SHA256, 32));
    }

    /// <summary>
    /// The stored user with that email and password hash (Hash); throws when there is none.
    /// </summary>
    public static User ReadDB(string email, string password)
    {
        List<object[]> rows = LocalDB.Query("SELECT idlocal, id, coordinator FROM user WHERE email = @p0 AND password = @p1", email, password);
        if (rows.Count == 0)
        {
            throw new InvalidOperationException("No local user " + email);
        }
        User u = new User { idlocal = Convert.ToInt32(rows[0][0]), id = Convert.ToInt32(rows[0][1]), email = email, password = password };
        u.coordinator = Person.ReadDB(Convert.ToInt32(rows[0][2]));
        return u;
    }

    public static void removeAllDB()
    {
        LocalDB.Execute("DELETE FROM user");
    }
}
