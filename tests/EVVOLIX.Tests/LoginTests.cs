/*
 * Drives the login form end to end against the test database. Each case seeds users and scm_user
 * rows, fills the two text boxes, calls the login handler and waits for the button to come back
 * on. It then checks the dialog result, the message boxes shown and the static Session values,
 * which persist between logins.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace EVVOLIX.Tests
{
    public class LoginTests
    {
        /// <summary>
        /// The form is returned still open so callers can read DialogResult. The login counts as
        /// finished once btnLogin is enabled again, since that is the only state waited on.
        /// </summary>
        static LoginForm TryLogin(string username, string password)
        {
            Boxes.Start();
            var form = new LoginForm();
            form.Show();
            Ui.Get<TextBox>(form, "txtUsername").Text = username;
            Ui.Get<TextBox>(form, "txtPassword").Text = password;
            Ui.Click(form, "BtnLogin_Click");
            Ui.PumpUntil(() => Ui.Get<Button>(form, "btnLogin").Enabled);
            return form;
        }

        [Fact]
        public void LoginWithUsersAndScmUserRowsSetsTheSession() => Ui.Run(() =>
        {
            TestDb.Reset();
            Db.Execute("INSERT INTO users (id, username, password, name, location) VALUES (7, 'EMP-7', 'secret', 'Ana Cruz', 3)");
            Db.Execute("INSERT INTO scm_user (employee_no, User_rights) VALUES ('EMP-7', 14)");

            // The name is typed in lower case while the row holds EMP-7, yet Session.username is
            // expected as EMP-7. So the match ignores case and the stored spelling is what is
            // kept.
            using (var form = TryLogin("emp-7", "secret"))
            {
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Contains("Welcome, Ana Cruz!", Boxes.All);
                Assert.Equal(7, Session.user_id);
                Assert.Equal(3, Session.location);
                Assert.Equal("EMP-7", Session.username);
                Assert.Equal(14, Session.user_rights);
                // Only rights 4 is admin; 14 still opens the Registration tab.
                Assert.False(Session.IsAdmin);
            }

            // A NULL location or rights reads as 0.
            Db.Execute("INSERT INTO users (id, username, password, name, location) VALUES (8, 'EMP-8', 'secret', 'Ben', NULL)");
            Db.Execute("INSERT INTO scm_user (employee_no, User_rights) VALUES ('EMP-8', NULL)");
            using (var form = TryLogin("EMP-8", "secret"))
            {
                Assert.Equal(DialogResult.OK, form.DialogResult);
                Assert.Equal(0, Session.location);
                Assert.Equal(0, Session.user_rights);
            }
        });

        [Fact]
        public void WrongPasswordOrNoScmUserRowIsRefused() => Ui.Run(() =>
        {
            TestDb.Reset();
            // Cleared first so the LoggedIn assertion below shows that a refused login leaves it
            // false, rather than passing on a value left by another test.
            Session.LoggedIn = false;
            Db.Execute("INSERT INTO users (id, username, password, name) VALUES (8, 'EMP-8', 'secret', 'Ben')");
            Db.Execute("INSERT INTO scm_user (employee_no, User_rights) VALUES ('EMP-8', 4)");
            Db.Execute("INSERT INTO users (id, username, password, name) VALUES (9, 'EMP-9', 'secret', 'Cy')");

            // Three refusals: a wrong password, a users row with no scm_user row, and a name with
            // no row at all. All three must show the same message.
            foreach (var (user, password) in new[] { ("EMP-8", "wrong"), ("EMP-9", "secret"), ("NOBODY", "secret") })
                using (var form = TryLogin(user, password))
                {
                    Assert.NotEqual(DialogResult.OK, form.DialogResult);
                    Assert.Contains("Invalid username or password.", Boxes.All);
                    Assert.False(Session.LoggedIn);
                }
        });
    }
}
