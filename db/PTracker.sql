-- Project tracker schema and seed rows; safe to load again.
CREATE TABLE IF NOT EXISTS roles (
    id integer PRIMARY KEY,
    name varchar(50) NOT NULL
);
CREATE TABLE IF NOT EXISTS projects (
    id uuid PRIMARY KEY,
    name varchar(50) NOT NULL,
    description text NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS resources (
    id serial PRIMARY KEY,
    first_name varchar(50) NOT NULL DEFAULT '',
    last_name varchar(50) NOT NULL
);
CREATE TABLE IF NOT EXISTS assignments (
    project_id uuid NOT NULL REFERENCES projects ON DELETE CASCADE,
    resource_id integer NOT NULL REFERENCES resources ON DELETE CASCADE,
    role integer NOT NULL REFERENCES roles,
    PRIMARY KEY (project_id, resource_id)
);
CREATE TABLE IF NOT EXISTS users (
    username varchar(20) PRIMARY KEY,
    password varchar(20) NOT NULL
);
CREATE TABLE IF NOT EXISTS user_roles (
    username varchar(20) NOT NULL REFERENCES users,
    role varchar(50) NOT NULL,
    PRIMARY KEY (username, role)
);
INSERT INTO roles VALUES (1, 'Team member'), (2, 'Project manager'), (3, 'Architect'), (4, 'Tester')
    ON CONFLICT DO NOTHING;
INSERT INTO users VALUES ('pm', 'pm'), ('guest', 'guest') ON CONFLICT DO NOTHING;
INSERT INTO user_roles VALUES ('pm', 'ProjectManager') ON CONFLICT DO NOTHING;
